/*
 * Exposes a DataRow's card columns as an IArchetypeStringSource, reading each column by name on
 * every access. String columns that are DBNull or not strings read as empty strings. The DataRow
 * indexer throws if a named column is absent.
 */
using System;
using System.Data;

namespace CardDatabase.DataAccess.Utilities
{
    public class DataRowArchetypeStringSource : IArchetypeStringSource
	{
		private readonly DataRow _dataRow;

		public DataRowArchetypeStringSource(DataRow dataRow)
		{
            _dataRow = dataRow
                ?? throw new ArgumentNullException(nameof(dataRow));
		}

		public string CardEnergyType
		{
			get => _dataRow["EN Type"] as string ?? string.Empty;
		}

		public string EnglishCardName
		{
			get => _dataRow["EN Card Name"] as string ?? string.Empty;
		}

		public int HP
		{
			// HP is parsed from its text form, so "120" or a boxed 120 both give 120. DBNull or
			// non-numeric text gives 0.
			get => int.TryParse(_dataRow["HP"]?.ToString(), out int result) ? result : 0;
		}

		public string WeaknessType
		{
			get => _dataRow["EN Weakness Type"] as string ?? string.Empty;
		}

		public string WeaknessAmount
		{
			get => _dataRow["Weakness Amount"] as string ?? string.Empty;
		}

		public string ResistanceType
		{
			get => _dataRow["EN Resistance Type"] as string ?? string.Empty;
		}

		public string ResistanceAmount
		{
			get => _dataRow["Resistance Amount"] as string ?? string.Empty;
		}

		public string[] AttackNames
		{
			get
			{
				// Every read builds a new four-slot array, matching the four slots
				// ArchetypeStringGenerator reads.
				string[] attackNames = new string[4];

				// Get action names.
				for (int attackNum = 0; attackNum < 4; attackNum++)
				{
					// The column name for each slot comes from CardColumnNames, using the indices
					// 0 to 3.
					attackNames[attackNum] = _dataRow[CardColumnNames.EnglishActionName(attackNum)] as string ?? string.Empty;
				}

				return attackNames;
			}
		}

		public string[] AttackDescriptions
		{
			get
			{
				string[] attackDescriptions = new string[4];

				// Get action texts.
				for (int attackNum = 0; attackNum < 4; attackNum++)
				{
					attackDescriptions[attackNum] = _dataRow[CardColumnNames.EnglishActionText(attackNum)] as string ?? string.Empty;
				}

				return attackDescriptions;
			}
		}

		public string[] AttackDamages
		{
			get
			{
				string[] attackDamages = new string[4];

				// Get action damages.
				for (int attackNum = 0; attackNum < 4; attackNum++)
				{
					attackDamages[attackNum] = _dataRow[CardColumnNames.ActionDamage(attackNum)] as string ?? string.Empty;
				}

				return attackDamages;
			}
		}

		public string CardId
		{
			get => _dataRow["cardID"] as string ?? string.Empty;
		}
	}
}
