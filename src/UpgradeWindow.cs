/*
 * Shows one row of the Upgrade table at a time and sells its next level for money from the
 * PlayerPrefs wallet. RefreshWindow reads the row from the shared db.windowReader and sets
 * currentId, currentLv, nextCost and maxLevel, which PressUpgrade and DialogBoxTrue rely on.
 * Columns are chosen by level number, so the CostN columns of a row set how many levels it has.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeWindow : MonoBehaviour {
	public Database db;
	
	public DialogBox dBox;
	
	public Image upgradeImage;
	public Text upgradeName;
	
	public Text cLevelProperty;
	public Text nLevelProperty;
	public Text nLevelCost;
	
	public Text cost;
	
	/// <summary>
	/// Is 0 after RefreshWindow finds no row. ChangeItem treats that as running past either end.
	/// </summary>
	int currentId;
	int currentLv;
	/// <summary>
	/// Cost of the next level, read from column "Cost" plus level plus one. CurrentLevel 2 reads
	/// Cost3. The highest level has no such column, and maxLevel is set instead.
	/// </summary>
	int nextCost;
	bool maxLevel;
		
	public void LoadWindow(){
		db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade ORDER BY ID ASC LIMIT 1");
		RefreshWindow ();
	}
	
	void RefreshWindow()
	{		
		currentId=0;
		while(db.windowReader.Read())
		{
			//Item Info
			currentId=int.Parse(db.windowReader["ID"]+"");
			currentLv=int.Parse(db.windowReader["CurrentLevel"]+"");
			// Scans every column name of the current row. For example, at level 4 with only Cost1
			// to Cost4, Cost5 is missing and maxLevel becomes true.
			maxLevel=!Enumerable.Range(0,db.windowReader.FieldCount).Select(db.windowReader.GetName).Contains("Cost"+(currentLv+1));
			nextCost=maxLevel ? 0 : int.Parse(db.windowReader["Cost"+(currentLv+1)]+"");
			//--------------
			upgradeName.text = db.windowReader ["Name"] + "";
			// Level 0 reads the plain LevelProperty column and level n reads LevelPropertyn,
			// followed by the upgrade name.
			cLevelProperty.text = db.windowReader ["LevelProperty"+(currentLv>0 ? currentLv+"" : "")] + " "+db.windowReader ["Name"];
			nLevelProperty.text = maxLevel ? "" : db.windowReader ["LevelProperty"+(currentLv+1)] + " "+db.windowReader ["Name"];
			nLevelCost.text = maxLevel ? "" : db.windowReader ["Cost"+(currentLv+1)] + "$";
			
			//--------------
			//Load Window Sprite			
			upgradeImage.sprite=Resources.Load ("Image/Upgrade/"+int.Parse(db.windowReader["ID"]+""), typeof(Sprite)) as Sprite;
			//=========================
			
		}
	}
	
	//========================
	//Functions
	public void DialogBoxTrue()
	{
		// nextCost still holds the price for the old level here. The row is queried again by ID
		// because the reader was consumed, so RefreshWindow recomputes the price for the new
		// level.
		currentLv++;
		PlayerPrefs.SetInt ("wallet", PlayerPrefs.GetInt ("wallet") - nextCost);
		cost.text = PlayerPrefs.GetInt ("wallet") + "$";
		db.ExecuteSQL ("UPDATE Upgrade SET CurrentLevel="+currentLv+" WHERE ID = " +currentId);
		PlayerPrefs.Save ();
		db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade WHERE ID =" +currentId);
		RefreshWindow ();
	}
		
	public void DialogBoxFalse() {
	}
	
	
	public void PressUpgrade()
	{
		// Nothing is left to buy at the highest level. Otherwise the two checks are complementary,
		// so exactly one dialog is prepared.
		if (maxLevel) {
			return;
		}
		if ((PlayerPrefs.GetInt("wallet"))>=nextCost)
		{	
			dBox.title.text="Confirm purchase";
			dBox.description.text="Do you want to upgrade "+upgradeName.text+"?";			
			
			dBox.yesObj.SetActive(true);
			dBox.noObj.SetActive(true);
			dBox.componentRecieved=GetComponent<UpgradeWindow>();
			dBox.gameObject.SetActive(true);
		}
		
		if ((PlayerPrefs.GetInt("wallet"))<nextCost)
		{
			dBox.title.text="Get more funds";
			dBox.description.text="Not enough funds to upgrade "+upgradeName.text;
			
			dBox.okObj.SetActive(true);
			dBox.moreFundsObj.SetActive(true);
			dBox.componentRecieved=GetComponent<UpgradeWindow>();
			dBox.gameObject.SetActive(true);
		}
	}
	
	//==========
	//Change Items
	
	public void ChangeItem(int side){
		// A step past either end reads no row and leaves currentId at 0. Forward then wraps to the
		// lowest ID and back wraps to the highest.
		if (side == 1) {
			db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade WHERE ID > " + currentId + " ORDER BY ID ASC LIMIT 1");
			RefreshWindow ();
			if (currentId == 0) {
				db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade ORDER BY ID ASC LIMIT 1");
				RefreshWindow ();
			}
		} else {
			db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade WHERE ID < " + currentId + " ORDER BY ID DESC LIMIT 1");
			RefreshWindow ();
			if (currentId == 0) {
				db.windowReader = db.BasicQuery ("SELECT * FROM Upgrade ORDER BY ID DESC LIMIT 1");
				RefreshWindow ();
			}
		}
	}
}
