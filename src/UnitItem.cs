/// <summary>
/// Holds a unit entry's number, name, image name, base price and skill image number, filled by the
/// constructor or left at defaults.
/// </summary>
public class UnitItem {

	public int iNum;

	public string strName;
	public string strIMGName;

	public int iBasicPrice;
	public int iSkillImgNum;

	public UnitItem(){
	}

	public UnitItem(int iNum, string strName, string strIMGName, int iBasicPrice, int iSkillIMGNum){
		this.iNum = iNum;

		this.strName = strName;
		this.strIMGName = strIMGName;

		this.iBasicPrice = iBasicPrice;
		this.iSkillImgNum = iSkillIMGNum;
	}
}
