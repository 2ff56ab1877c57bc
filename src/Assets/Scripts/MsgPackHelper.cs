/*
 * Turns MessagePack bytes into objects. Unpack decodes the payload into a boxed object array in
 * member order, and the Parse methods create a response object and pass it that array through
 * IMsgPack.Parse. The array helpers convert nested arrays that are already unpacked into typed
 * objects or primitive values.
 */
using System;
using MsgPack;
using UnityEngine;

/// <summary>
/// MsgPack 通信関連ヘルパー
/// 
/// サーバと受け渡し情報だけは手間が増えてでも型がキッチリしているのが
/// 必要なので基本的にすべて型情報を明記するようになっている
/// </summary>
public class MsgPackHelper {
	/// <summary>
	/// データを取得できる状態にする
	/// 
	/// 戻り値受信データのメンバー順に入ってくる
	/// </summary>
	public static object[] Unpack(byte[] data) {
		var packer = new BoxingPacker ();
		// The top-level value must be an array; any other payload makes this cast throw
		// InvalidCastException.
		var unpackObj = (object[])packer.Unpack (data);
		return unpackObj;
	}

	/// <summary>
	/// 汎用的ＲＯ生成メソッド
	/// 
	/// 汎用的にＲＯを生成できるが、キャスト必要
	/// </summary>
	public static IMsgPack Parse(byte[] data, Type t) {
		var objs = Unpack (data);
		var ro = (IMsgPack)Activator.CreateInstance (t);
		ro.Parse (objs);
		return ro;
	}

	/// <summary>
	/// ジェネリック版ＲＯ生成メソッド
	/// 
	/// ジェネリックならキャスト必要なかった。
	/// </summary>
	public static T Parse<T>(byte[] data) where T : IMsgPack, new() {
		var objs = Unpack (data);
		var ro = new T ();
		ro.Parse (objs);
		return ro;
	}

	/// <summary>
	/// RO配列取得メソッド
	///
	/// パフォーマンスが気になる人はこっち使ってください
	/// </summary>
	public static T[] ParseArrayList<T>(object[] objs) where T: IMsgPack, new() {
		var ros = new T[objs.Length];
		for (int i = 0, max = objs.Length; i < max; ++i) {
			ros [i] = new T ();
			// An element that is not itself an object array reaches Parse as null because of the
			// as cast.
			ros[i].Parse(objs[i] as object[]);
		}
		return ros;
	}

	/// <summary>
	/// プリミティブ型配列取得メソッド
	/// 
	/// 配列用
	/// </summary>
	public static T[] ParseToPrimitiveArray<T>(object[] objs)
		where T : struct, 
		IComparable, IFormattable, IConvertible{
		var ros = new T[objs.Length];
		for (int i = 0; i < ros.Length; i++) {
			ros[i] = (T)Convert.ChangeType(objs[i], typeof(T));
		}
		return ros;
	}
}
