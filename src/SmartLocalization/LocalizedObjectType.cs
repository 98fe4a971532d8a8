/*
 * Lists seven content kinds, implicitly numbered 0 (STRING) to 6 (INVALID) in declaration order.
 */
namespace SmartLocalization
{
	public enum LocalizedObjectType
	{
		STRING,
		GAME_OBJECT,
		AUDIO,
		TEXTURE,
		TEXT_ASSET,
		FONT,
		INVALID
	}
}
