/*
 * Holds an unsigned 32-bit mask with the top four bits set.
 */
namespace PELDETRO.Net {
	// サーバーの定義
	public enum ServerDefineUInt32 : uint {
		MASK_TEMPLATE_ID = 0xF0000000,
	}
}
