/// <summary>
/// Plain record of a tile's cell, type and bonus values.
/// </summary>
public class GameTileBackup
{
    public int _iX;
	public int _iY;
	public int _iType;
	public int _iBonus;
}
