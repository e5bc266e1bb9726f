/*
 * Groups fifteen public integer fields in one value type, so the whole set can be copied or
 * serialized together.
 */
using System;

namespace Dragonflamehighschool2 {
/// <summary>
/// The attribute lets runtime serializers store every field of the struct.
/// </summary>
[Serializable]
public struct GameData {

	public int langmax;
	public int highstagemax;
	public int goldmax;
	public int mhpmax;
	public int apmax;
	public int dpmax;
	public int skill1max;
	public int skill2max;
	public int skill3max;
	public int skill4max;
	public int skill5max;
	public int skill6max;
	public int skill7max;
	public int skill8max;
	public int skill9max;

}
}
