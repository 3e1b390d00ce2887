/*
 * Shows a yes/no dialog for an arrow or bow upgrade. Reset takes the upgrade type from its first
 * message and shows the matching info panel. A yes or no click closes the dialog through UILast
 * with true or false.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.UI;

public class ak_UpgradeConfirmState : ak_NGUIDialogState {
	public override void Init()	{
		AddHolder(new ak_NGUIPrefabHolder("UpgradeConfirmPanel"));
	}
	
	
	public override void OnClick (GameObject go, object obj)
	{
		switch(go.name){
			case "yes":
				DoodleLegion.Instance.UILast(true);
				break;
			case "no":
				DoodleLegion.Instance.UILast(false);
				break;
		}
	}
	
	public override void Reset (params object[] messages)
	{
		base.Reset (messages);
		
		Transform arrow= GetHolderByName("UpgradeConfirmPanel").GetComponent<Transform>("arrow_upgrade_info");
		Transform bow= GetHolderByName("UpgradeConfirmPanel").GetComponent<Transform>("bow_upgrade_info");
		
		// Both panels are hidden first, so only the panel that matches the type is shown. A type
		// other than Arrow or Bow leaves both hidden.
		arrow.gameObject.SetActiveRecursively(false);
		bow.gameObject.SetActiveRecursively(false);
		
		UpgradeType uType =(UpgradeType)(int) messages[0];
		int target =(int) messages[1];
		switch(uType){
			case UpgradeType.Arrow:
				arrow.gameObject.SetActiveRecursively(true);
				break;
			case UpgradeType.Bow:
				bow.gameObject.SetActiveRecursively(true);
				break;
		}
	}
	
	private void setArrowInfoUI(){
		
	}
	
	private void setBowInfoUI(){
		
	}
	
}
