/*
 * Keeps this object's rigidbody awake every frame so physics never puts it to sleep.
 */
using UnityEngine;

// Ball系
public class View_ConfigBall : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Update()
	{
		// 常時起きてて欲しいやつ
		rigidbody.WakeUp ();
	}

	void OnCollisionEnter(Collision collision)
	{
	}
}
