/*
 * Shows one owned tool at a time, starting from the currently equipped tool. Next and back buttons
 * cycle through DD_Inventory.ToolList and skip tools the player does not own. Both directions wrap
 * around the list and stop if they get back to the starting position.
 */
using System;
using UnityEngine;

public class DD_ToolSelection : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite itemSprite;
	public UILabel descriptionLabel;
	public GameObject buyItemPanel;
	public UILabel buyItemLabel;
	
	private DD_Item item;
	
	private int index;
	
	public DD_Item Item
	{
		get { return item; }
	}
	
	// Use this for initialization
	void Start ()
	{
		SetItem(DD_Inventory.CurTool);
		
		if (DD_Inventory.CurTool != null)
			for (int i = 0; i < DD_Inventory.ToolList.Count; i++)
			{
				// Matches by reference; when CurTool is null, index stays 0 and the label reads
				// Nothing.
				if (item == DD_Inventory.ToolList[i])
					index = i;
			}
		
		buyItemPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void SetItem(DD_Item i)
	{
		// On null, the item field and the description label are left as they were.
		if (i == null)
		{
			itemSprite.enabled = false;
			nameLabel.text = "Nothing";
			return;
		}
		
		item = i;
		itemSprite.enabled = true;
		itemSprite.spriteName = item.spriteName;
		itemSprite.MakePixelPerfect();
		nameLabel.text = item.displayName;
		descriptionLabel.text = item.briefDescription;
	}
	
	private void NextToolPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		
		int start = index;
		
		// E.g. with four tools, index 1 and only tools 0 and 1 owned, the loop tries 2 and 3,
		// wraps to 0 and stops there.
		do
		{
			index++;
			if (index >= DD_Inventory.ToolList.Count)
			{
				index = 0;
			}
		}
		while (!DD_Stats.OwnsItem(DD_Inventory.ToolList[index].id) && start != index);
		
		SetItem(DD_Inventory.ToolList[index]);
	}
	
	private void BackToolPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		
		int start = index;
		
		do
		{
			index--;
			if (index < 0)
			{
				index = DD_Inventory.ToolList.Count - 1;
			}
		}
		while (!DD_Stats.OwnsItem(DD_Inventory.ToolList[index].id) && start != index);
		
		if (start != index)
			SetItem(DD_Inventory.ToolList[index]);
	}
	
	public void CoinsPurchased()
	{
	}
	
	public void CoinPurchaseCanceled()
	{
	}
	
	public void CoinPurchaseFailed()
	{
	}
}
