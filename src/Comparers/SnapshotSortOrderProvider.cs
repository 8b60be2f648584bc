/*
 * Assigns fixed sort positions to series codes and to set codes. Each code's position is its index
 * in a hard-coded array, copied into case-insensitive dictionaries once in the constructor.
 * Lookups after that only read those dictionaries.
 */
using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
    public sealed class SnapshotSortOrderProvider : ISortOrderProvider
    {
        /// <summary>
        /// Maps a set code to its zero-based place in the setCodes list, so "EC" is 0 and "SVE" is
        /// 1.
        /// </summary>
        private readonly Dictionary<string, int> _setCodeSortOrderDictionary;
        private readonly Dictionary<string, int> _seriesCodeSortOrderDictionary;

        public SnapshotSortOrderProvider()
        {
            _setCodeSortOrderDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            _seriesCodeSortOrderDictionary =
                new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        
            // The order of this array is the sort order, so inserting a code moves every later
            // code down one place. A repeated code, compared ignoring case, makes Add throw
            // ArgumentException during construction.
            var seriesCodes = new string[]
            {
                "EC","SVE", "ECALT",
                "HGSS","HGSSBSP","BW","BWBSP","BWALT","XY","XYBSP","XYALT","SM","GUM","SMBSP","SMALT","SWSH","SWSHBSP","SWSHALT",
                "SV","SVBSP","SVALT","RSV","ZSV","ME","DEBUG","SES"
            };

            for (int seriesCodeIndex = 0; seriesCodeIndex < seriesCodes.Length; seriesCodeIndex++)
            {
                _seriesCodeSortOrderDictionary.Add(seriesCodes[seriesCodeIndex], seriesCodeIndex);
            }

            // Half-sets and letter-suffixed sets come right after their base set, so "BW6" is
            // followed by "BW6-5" and then "BW7".
            var setCodes = new string[]
            {
                "EC", "SVE", "MEE",
                "HGSSBSP", "HGSS1", "HGSS2", "HGSS3", "HGSS4", "HGSS5",
                "BWBSP", "BW1", "BW2", "BW3", "BW4", "BW5", "BW6", "BW6-5", "BW7", "BW8", "BW9", "BW10", "BW11",
                "BW11R",
                "XYBSP", "XY0", "XY1", "XY2", "XY3", "XY4", "XY5", "XY5-5", "XY6", "XY7", "XY8", "XY9", "XY9-5",
                "XY9-5R", "XY10", "XY11", "XY12",
                "SMBSP", "SM1", "SM2", "SM3", "SM3-5", "SM4", "SM5", "SM6", "SM7", "SM7-5", "SM8", "SM9", "GUM",
                "SM10", "SM11", "SM11-5", "SM12",
                "SWSHBSP", "SWSH1", "SWSH2", "SWSH3", "SWSH3-5", "SWSH4", "SWSH4-5", "SWSH5", "SWSH6", "SWSH7",
                "SWSH7-5", "SWSH7-5R", "SWSH8", "SWSH9", "SWSH9A", "SWSH10", "SWSH10A", "SWSH10-5", "SWSH11",
                "SWSH11A", "SWSH12", "SWSH12A", "SWSH12-5", "SWSH12-5A",
                "SVBSP", "SV1", "SV2", "SV3", "SV3-5", "SV4", "SV4-5", "SV5", "SV6", "SV6-5", "SV7", "SV8", "SV8-5",
                "SV9", "SV10", "RSV10-5",
	        		"ZSV10-5",
                "MEBSP", "ME1", "ME2", "ME2-5", "ME3"
            };

            for (int setCodeIndex = 0; setCodeIndex < setCodes.Length; setCodeIndex++)
            {
                _setCodeSortOrderDictionary.Add(setCodes[setCodeIndex], setCodeIndex);
            }
        }

        /// <summary>
        /// An unknown code returns false with sortOrder set to 0. The out value alone therefore
        /// cannot tell an unknown code from the first series.
        /// </summary>
        public bool TryGetCardSeriesSortOrder(string seriesCode, out int sortOrder)
        {
            return _seriesCodeSortOrderDictionary.TryGetValue(seriesCode, out sortOrder);
        }

        /// <summary>
        /// Same contract as the series lookup: false and 0 for a code missing from the set list.
        /// </summary>
        public bool TryGetCardSetSortOrder(string setCode, out int sortOrder)
        {
            return _setCodeSortOrderDictionary.TryGetValue(setCode, out sortOrder);
        }
    }
}
