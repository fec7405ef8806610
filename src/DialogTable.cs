/*
 * Keeps a static lookup from string IDs to dialog nodes that all instances share. The first
 * GetDialogNode call loads the "Dialog/table" asset from Resources and fills the lookup, and later
 * calls only look up, returning null for an unknown ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogTable : ScriptableObject
{
	[Serializable]
	public class DialogTableNode
	{
		public string ID = string.Empty;

		public DialogNode node;
	}

	public List<DialogTableNode> nodes = new List<DialogTableNode>();

	private static Dictionary<string, DialogNode> nodesById;

	private static bool initComplete;

	public void LoadTable()
	{
		// A new dictionary replaces the shared one, so calling LoadTable on another table drops
		// the earlier entries.
		DialogTable.nodesById = new Dictionary<string, DialogNode>();
		for (int i = 0; i < this.nodes.Count; i++)
		{
			// The first entry with a given ID wins, and later duplicates are logged and skipped.
			if (DialogTable.nodesById.ContainsKey(this.nodes[i].ID))
			{
				Debug.LogWarning("Error: Duplicate dialog found: " + this.nodes[i].ID);
			}
			else
			{
				DialogTable.nodesById.Add(this.nodes[i].ID, this.nodes[i].node);
			}
		}
	}

	private static void Init()
	{
		DialogTable dialogTable = Resources.Load("Dialog/table", typeof(DialogTable)) as DialogTable;
		dialogTable.LoadTable();
		DialogTable.initComplete = true;
	}

	public static DialogNode GetDialogNode(string id)
	{
		if (!DialogTable.initComplete)
		{
			DialogTable.Init();
		}
		if (DialogTable.nodesById.ContainsKey(id))
		{
			return DialogTable.nodesById[id];
		}
		return null;
	}
}
