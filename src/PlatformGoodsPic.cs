/*
 * Loads goods textures from Resources under goodspic/<id>; subclasses may override.
 */
using UnityEngine;

public class PlatformGoodsPic {
	public virtual Texture2D GetGoodsPic( string goodsId ){
		return (Texture2D)Resources.Load("goodspic/"+goodsId, typeof(Texture2D));
	}
}
