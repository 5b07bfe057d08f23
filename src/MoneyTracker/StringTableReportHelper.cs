/*
 * Looks up a named string in the StringTable resources, using the table's current culture.
 */
using System.Text;

namespace MoneyTracker
{
    public class StringTableReportHelper
    {
        public string GetString(string stringName)
        {
            return StringTable.ResourceManager.GetString(stringName, StringTable.Culture);
        }
    }
}
