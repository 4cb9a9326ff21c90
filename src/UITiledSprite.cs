/*
 * Makes an NGUI sliced sprite whose type always reports Tiled, whatever is set.
 */
using UnityEngine;

/// <summary>
/// Tiled Sprite is a sliced sprite whose type is always Tiled.
/// 二次效果 类型
/// </summary>
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {
	public override Type type { get { return Type.Tiled; } }
}
