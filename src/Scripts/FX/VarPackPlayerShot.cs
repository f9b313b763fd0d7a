// What a player's shot tells the enemy it hits: its colour, its strength and which shot it was.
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
