/*
 * Drives a shop window for weapons: it shows one row of the Weapon table at a time, steps through
 * rows by ID, sells copies for the PlayerPrefs wallet and assigns the shown weapon to one of two
 * slots in the Car table. Every query result goes through the shared db.windowReader, so a query
 * must be set just before RefreshGunInfo reads it. RefreshGunInfo sets lastID, purchased and cost,
 * which BuyButton, DialogBoxTrue, EquipWeapon and SelectGunPoint then use. RefreshButtons derives
 * the button states from purchased.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunWindow : MonoBehaviour {
	//============================
	public int lastID;
	public int purchased;
	public float cost;

	public int gP1ID;
	public int gP2ID;       //The ID of the guns on the car
	//============================
	//Description panel
	//imge
	public Image itemImg;
	public Text itemTitle;
	public Text itemQtd;

	public Text itemCost;

	public Image itemDmg;
	public Image itemClip;
	public Image itemReload;
	//-------------------------
	public Text wallet;
	public GameObject selectGunPositionTxt;
	//-------------------------
	//Buttons
	public Button buyButton;
	public Button buyLine;
	public Button equipButton;
	public Button equipLine;

	public Button gun0Button;
	public Button gun1Button;

	public Image gun0EquippedImg;
	public Image gun1EquippedImg;
	
	public Database db;
	public GameObject dialogBox;
	//------------------------
	void Start()
	{
		wallet.text = PlayerPrefs.GetInt("wallet") + "";
	}


	public void LoadWindow(){
		wallet.text = PlayerPrefs.GetInt("wallet") + "";
		db.windowReader = db.BasicQuery ("SELECT * FROM Weapon ORDER BY ID ASC LIMIT 1");
		RefreshGunInfo ();
		RefreshCarInfo ();
	}

	public void BuyButton()
	{
		// The wallet covers the price when it is at least equal, e.g. 2000 against 1500. The
		// second branch handles the opposite case, so only one dialog is prepared.
		if ((PlayerPrefs.GetInt("wallet"))>=cost)
		{
			DialogBox dialogBoxScript=dialogBox.GetComponent<DialogBox>();

			dialogBoxScript.title.text="Confirm purchase";
			dialogBoxScript.description.text="Do you want to buy a "+itemTitle.text+"?";


			dialogBoxScript.yesObj.SetActive(true);
			dialogBoxScript.noObj.SetActive(true);
			dialogBoxScript.componentRecieved=GetComponent<GunWindow>();
			dialogBox.SetActive(true);
		}
		
		if ((PlayerPrefs.GetInt("wallet"))<cost)
		{
			DialogBox dialogBoxScript=dialogBox.GetComponent<DialogBox>();

			dialogBoxScript.title.text="Get more funds";
			dialogBoxScript.description.text="Not enough funds to buy a "+itemTitle.text;

			dialogBoxScript.okObj.SetActive(true);
			dialogBoxScript.moreFundsObj.SetActive(true);
			dialogBoxScript.componentRecieved=GetComponent<GunWindow>();
			dialogBox.SetActive(true);
		}
	}

	/// <summary>
	/// Completes a purchase. The float cost is subtracted and cast to int, so a wallet of 2000 and
	/// a cost of 750.5 leave 1249. The new count is written to the Weapon row for lastID, and
	/// PlayerPrefs.Save persists the wallet.
	/// </summary>
	public void DialogBoxTrue() {
		GetComponent<AudioSource>().Play ();
		purchased++;
		PlayerPrefs.SetInt ("wallet", (int)(PlayerPrefs.GetInt ("wallet") - cost));
		wallet.text = PlayerPrefs.GetInt ("wallet") + "";
		db.ExecuteSQL ("UPDATE Weapon SET Purchased=" + purchased + " WHERE ID = " + lastID);
		itemQtd.text = purchased + " OWNED";
		PlayerPrefs.Save ();
		RefreshButtons ();
	}

	public void DialogBoxFalse() {}

	//==================
	//Equip Weapon

	public void SelectGunPoint(int gunPoint)
	{
		// Closes the slot choice that EquipWeapon opened.
		gun0Button.interactable = false; gun1Button.interactable = false; selectGunPositionTxt.SetActive(false);
		GetComponent<AudioSource>().Play();
		// gunPoint picks the column, so 1 writes WeaponID1. The statement has no WHERE clause and
		// sets that column on every Car row.
		db.ExecuteSQL("UPDATE Car SET WeaponID"+gunPoint+" = "+lastID);
		RefreshCarInfo();
	}

	public void EquipWeapon()
	{
		gun0Button.interactable = true; gun1Button.interactable = true; selectGunPositionTxt.SetActive(true);

		// With exactly one copy owned, any slot already holding lastID is set to 0 before a new
		// slot is chosen. With two copies, the existing slots are kept.
		if(purchased==1)
		{
			if(gP1ID==lastID)
			{db.ExecuteSQL("UPDATE Car SET WeaponID1 = "+0);}
			
			if(gP2ID==lastID)
			{db.ExecuteSQL("UPDATE Car SET WeaponID2 = "+0);}
		}
		
		RefreshCarInfo();
	}
	
	//=============
	// Refresh stuff
	public void ChangeItem(int side){
		gun0Button.interactable = false; gun1Button.interactable = false; selectGunPositionTxt.SetActive(false);
		// A side of 1 steps to the next higher ID. Any other value steps to the next lower one.
		if (side == 1) {
			db.windowReader = db.BasicQuery ("SELECT * FROM Weapon WHERE ID > " + lastID + " ORDER BY ID ASC LIMIT 1");
			RefreshGunInfo ();
			// A step past the end reads no row and leaves lastID at 0, so the list wraps. From the
			// highest ID, forward loads the lowest.
			if (lastID == 0) {
				db.windowReader = db.BasicQuery ("SELECT * FROM Weapon ORDER BY ID ASC LIMIT 1");
				RefreshGunInfo ();
			
			}
		} else {
			db.windowReader = db.BasicQuery ("SELECT * FROM Weapon WHERE ID < " + lastID + " ORDER BY ID DESC LIMIT 1");
			RefreshGunInfo ();
			if (lastID == 0) {
				db.windowReader = db.BasicQuery ("SELECT * FROM Weapon ORDER BY ID DESC LIMIT 1");
				RefreshGunInfo ();
			}
		}
		
	}
	
	public void RefreshGunInfo(){
		// Reset so that an empty result shows up as 0.
		lastID=0;
		while(db.windowReader.Read())
		{
			//Item Info

			purchased=int.Parse(db.windowReader["Purchased"]+"");
			buyButton.interactable=true;
			
			if(purchased>1){
				buyButton.interactable=false;
			}
			cost=float.Parse(db.windowReader["Cost"]+"");
			//--------------		
			lastID=int.Parse(db.windowReader["ID"]+"");
			itemTitle.text = db.windowReader ["Name"] + "";
			itemQtd.text = db.windowReader ["Purchased"] + " OWNED";
			itemCost.text=db.windowReader ["Cost"] + "";
			// fillAmount is clamped to 0..1, so a Clip of 30 fills half the bar and 60 or more
			// fills it.
			itemDmg.fillAmount=float.Parse(db.windowReader ["Damage"] + "")/4;
			itemClip.fillAmount=float.Parse(db.windowReader ["Clip"] + "")/60;
			itemReload.fillAmount=float.Parse(db.windowReader ["ReloadTime"] + "")/4;
			
			
			//--------------
			//Load Weapon Sprite
			
			itemImg.sprite=Resources.Load ("Image/Gun/"+int.Parse(db.windowReader["ID"]+""), typeof(Sprite)) as Sprite;
			//=========================
			
		}
		
		//-----------------
		//Load Buy and Equip button
		
		RefreshButtons ();
		//-----------------
	}
	
	/// <summary>
	/// Only purchased values of 0, 1 and 2 change the buttons. Any other count leaves them as they
	/// were.
	/// </summary>
	public void RefreshButtons()
	{
		if (purchased==0)
		{
			equipButton.interactable=false; equipLine.interactable=false;
			buyButton.interactable=true; buyLine.interactable=true;
			
		}
		
		if (purchased==1)
		{
			buyButton.interactable=true; buyLine.interactable=true;
			equipButton.interactable=true; equipLine.interactable=true;
		}
		
		if (purchased==2)
		{
			equipButton.interactable=true; equipLine.interactable=true;
			buyButton.interactable=false; buyLine.interactable=false;
		}
	}
	//=====================
	public void RefreshCarInfo()
	{
		// Every Car row is read in turn, so the values of the last row remain in gP1ID and gP2ID.
		db.carReader = db.BasicQuery ("SELECT * FROM Car");
		
		while(db.carReader.Read())
		{
			gP1ID=int.Parse(db.carReader["WeaponID1"]+"");
			gP2ID=int.Parse(db.carReader["WeaponID2"]+"");
			
			//--------------
			Sprite s1=Resources.Load ("Image/Gun/"+gP1ID, typeof(Sprite)) as Sprite;
			// Resources.Load returns null when no sprite exists for the ID, such as 0 after a slot
			// is cleared. The none image is shown then.
			Sprite s2=Resources.Load ("Image/Gun/"+gP2ID, typeof(Sprite)) as Sprite;
			
			//--------
			if (s1!=null)
				gun0EquippedImg.sprite=s1;
			else
				gun0EquippedImg.sprite=Resources.Load ("Image/none", typeof(Sprite)) as Sprite;
				
			if (s2!=null)
				gun1EquippedImg.sprite=s2;
			else
				gun1EquippedImg.sprite=Resources.Load ("Image/none", typeof(Sprite)) as Sprite;
		}
	}
	//===============================
}
