namespace Artpack {
	/// <summary>
	/// One value per art pack, in the order of VRMT_GameController.artpacks; Undefined stays last.
	/// </summary>
	public enum ArtpackEnum {
		Artpack0,
		Artpack1,
		Undefined
	}
}
