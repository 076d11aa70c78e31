/*
 * A list of ObjectInformation items whose ToString joins each item's own text with ", ".
 */
using System.Collections.Generic;
using System.Text;

namespace ActiveRoles.Common.Services
{
    public class ObjectInformationList : List<ObjectInformation>
    {
        public ObjectInformationList()
            : base()
        {
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            foreach (ObjectInformation info in this)
            {
                // The separator goes before every item but the first, so three items give "a, b,
                // c" and an empty list gives an empty string.
                if (result.Length > 0)
                    result.Append(", ");
                result.Append(info.ToString());
            }
            return result.ToString();
        }
    }
}
