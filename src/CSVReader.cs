using System.Collections.Generic;
using System.Text;

public class CSVReader
{
	// One array a line, one string a comma-separated cell. A quoted cell may hold commas, line
	// breaks and doubled quotes; an empty cell is "", so the columns stay aligned.
	public static string[][] SplitCsvGrid(string csvText)
	{
		List<string[]> lines = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;

		for (int i = 0; i < csvText.Length; i++)
		{
			char c = csvText[i];
			if (quoted)
			{
				if (c != '"')
				{
					cell.Append(c);
				}
				else if (i + 1 < csvText.Length && csvText[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
				if (c == '\n')
				{
					lines.Add(row.ToArray());
					row.Clear();
				}
			}
			else if (c != '\r')
			{
				cell.Append(c);
			}
		}

		// The last line may end without a line break.
		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString());
			lines.Add(row.ToArray());
		}

		return lines.ToArray();
	}
}
