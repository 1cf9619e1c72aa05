/// <summary>
/// Holds one skill's data: whether it is currently picked, its number, name, image number, base
/// cost and current level, filled by the constructor or left at defaults.
/// </summary>
public class UnitSkill {

	public bool bCurrentPick;
	public int iNum;
	
	public string strName;
	public int iIMGNum;

	public int iBasicCost;
	public int iCurrSkillLevel;

	public UnitSkill(){
	}

	public UnitSkill(bool bCurrentPick, int iNum, string strName, int iIMGNum, int iBasicCost, int iCurrSkillLevel){
		this.bCurrentPick = bCurrentPick;

		this.iNum = iNum;
		
		this.strName = strName;
		this.iIMGNum = iIMGNum;
		
		this.iBasicCost = iBasicCost;
		this.iCurrSkillLevel = iCurrSkillLevel;
	}
}
