/// <summary>
/// Bundles a shot's colour, charge strength and bullet number into the one argument that BulletHit
/// messages carry in the tests.
/// </summary>
public class VarPackPlayerShot {
	
	public CColor chargeColor;
	public int chargeStrength;
	public int bulletID;
	
	public VarPackPlayerShot(CColor _chargeColor, int _chargeStrength, int _bulletID){
		chargeColor = _chargeColor;
		chargeStrength = _chargeStrength;
		bulletID = _bulletID;
	}
}
