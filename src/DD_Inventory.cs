/*
 * Collects every DD_Item under this object and exposes them through static properties backed by
 * the single instance. Awake creates empty tables and registers the first instance. Startup then
 * fills the id table, sorts allItems by ascending cost and splits them into boost, purchasable
 * boost and tool lists, so those lists stay empty until Startup runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DD_Inventory : Manager
{
	private DD_Item[] allItems;
	private DD_Item curTool;
	
	private Hashtable itemTable;
	private List<DD_Item> toolList;
	private List<DD_Item> boostList;
	private List<DD_Item> purchasableBoostsList;
	
	public static DD_Inventory instance;
	public static DD_Item[] AllItems
	{
		get{ return instance.allItems; }
		set{ instance.allItems = value; }
	}
	
	public static DD_Item CurTool
	{
		get{ return instance.curTool; }
		set{ instance.curTool = value; }
	}
	
	public static Hashtable ItemTable
	{
		get{ return instance.itemTable; }
	}
	
	public static List<DD_Item> ToolList
	{
		get{ return instance.toolList; }
	}
	
	public static List<DD_Item> BoostList
	{
		get{ return instance.boostList; }
	}
	
	public static List<DD_Item> PurchasableBoostsList
	{
		get{ return instance.purchasableBoostsList; }
	}
	
	void Awake()
	{
		allItems = GetComponentsInChildren<DD_Item>();
		itemTable = new Hashtable();
		toolList = new List<DD_Item>();
		boostList = new List<DD_Item>();
		purchasableBoostsList = new List<DD_Item>();
		
		// Only the first instance is registered; a later one still builds its own tables, but the
		// static properties never read them.
		if(instance == null)
			instance = this;
	}
	
	public override void Startup()
	{
		for(int i=0; i<allItems.Length; i++)
		{
			// When two items share an id, the table keeps the later one.
			itemTable[allItems[i].id] = allItems[i];
		}
		
		// Selection sort: each pass swaps the cheapest remaining item into slot i, so costs 30,
		// 10, 20 become 10, 20, 30.
		for(int i=0; i<allItems.Length-1; i++)
		{
			int min = i;
			for(int j=i+1; j<allItems.Length; j++)
			{
				if(allItems[j].cost < allItems[min].cost)
					min = j;
			}
			
			DD_Item temp = allItems[i];
			allItems[i] = allItems[min];
			allItems[min] = temp;
		}
		
		for(int i=0; i<AllItems.Length; i++)
		{
			if(AllItems[i].isPowerup)
			{
				boostList.Add(AllItems[i]);
				
				if(AllItems[i].availableForPurchase)
					purchasableBoostsList.Add(AllItems[i]);
			}
			else
				toolList.Add(AllItems[i]);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public static void EquipTool(DD_Item item)
	{
		if(item == null)
			return;
		
		DD_Stats.SaveEquipItem(CurTool, item);
		CurTool = item;
	}
	
	public static void GetCurToolFromStats()
	{
		if(CurTool != null)
			return;
			
		for(int i=0; i<ToolList.Count; i++)
		{
			// The first tool whose stat table entry is above 1 wins; failing that, the first owned
			// tool in cost order is used.
			if(DD_Stats.StatTable.ContainsKey(ToolList[i].id)
				&& (int)DD_Stats.StatTable[ToolList[i].id] > 1
				&& !ToolList[i].isPowerup)
			{
				CurTool = ToolList[i];
				return;
			}
		}
		
		for(int i=0; i<ToolList.Count; i++)
		{
			if(DD_Stats.OwnsItem(ToolList[i].id))
			{
				CurTool = ToolList[i];
				return;
			}
		}
	}
}
