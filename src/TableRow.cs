/*
 * Serializable row holding an index and cell strings; ToString joins cells with commas.
 */
using UnityEngine;

[System.Serializable]
public class TableRow {
	public int rowIndex;
	public string[] rowCells;

	public override string ToString()
	{
		return string.Join(",", rowCells);
	}
}
