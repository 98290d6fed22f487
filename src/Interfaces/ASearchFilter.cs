/*
 * Matches values against a pattern chosen at construction. A trailing % means starts-with, a %
 * elsewhere means a two-digit prefix plus one digit at a fixed position, and no % means contains.
 * F turns the value into lowercase text by its runtime type and then applies that test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Normevio.Instruments;
namespace Normevio.Interfaces
{
    public abstract class ASearchFilter
    {
        /// <summary>
        /// Contains is the zero value, so the constructor's branch without % gets it by default.
        /// </summary>
        private enum SearchOptions
        {
            Contains,
            StartWith,
            PartForClient
        }
        private char cClientAddSimbol;
        private SearchOptions srchOpt;
        protected bool skipObjFilteringAndRetTrue { get { return sStart.IsEmpty(); } }
        protected string sStart = string.Empty;
        public ASearchFilter(string src)
        {
            if (src.EndsWith("%"))
            {
                srchOpt = SearchOptions.StartWith;
                sStart = src.ToLower().Remove(src.Length - 1);
            }
            else if (src.Contains("%"))
            {
                srchOpt = SearchOptions.PartForClient;
                string[] s = src.ToLower().Split('%');
                // For "12%3", sStart becomes "12" and cClientAddSimbol becomes '3'. A first part
                // that is not exactly two digits gets "@~", and a second part that is not one
                // digit gets '!'. Only the first two parts are read.
                sStart = (s[0].Length == 2 && char.IsDigit(s[0][0]) && char.IsDigit(s[0][1])) ? s[0] : "@~";
                cClientAddSimbol = (s[1].Length == 1 && char.IsDigit(s[1][0])) ? s[1][0] : '!';
            }
            else
            {
                sStart = src.ToLower();
            }
        }
        public bool F(object x)
        {
            bool b = false;
            if (x == null) return b;
            string s;
            Type t = x.GetType();
            switch (t.Name)
            {
                case "Byte": s = System.Convert.ToByte(x).ToString(); break;
                case "Int16": s = System.Convert.ToInt16(x).ToString(); break;
                case "Int32": s = System.Convert.ToInt32(x).ToString(); break;
                // Int64 is zero-padded to 12 digits, so 5 becomes "000000000005". This fixes the
                // positions that the PartForClient test relies on.
                case "Int64": s = System.Convert.ToInt64(x).ToString("D12"); break;
                case "Decimal": s = System.Convert.ToDecimal(x).ToString(); break;
                case "String": s = x.ToString(); break;
                case "DateTime": DateTime dt = System.Convert.ToDateTime(x); s = dt.Date.ToString(); break;
                case "Char": s = System.Convert.ToChar(x).ToString(); break;
                default: throw new Instruments.NormevioLibException("В ASearchFilter липсва тип за търсене: " + t.Name);
            }
            s = s.ToLower();
            switch (srchOpt)
            {
                case SearchOptions.Contains: b = s.Contains(sStart); break;
                case SearchOptions.StartWith: b = s.StartsWith(sStart); break;
                // With "12%3", "120000300000" matches because it starts with "12", is longer than
                // 6 characters, and has '3' at index 6.
                case SearchOptions.PartForClient: b = s.StartsWith(sStart) && s.Length > 6 && s[6] == cClientAddSimbol; break;
            }
            return b;
        }
    }
}
