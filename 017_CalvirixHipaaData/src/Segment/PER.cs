/*
 * Turns a contact segment node into one readable line. The constructor keeps element 2 as the name
 * and formats three qualifier/value element pairs (3-4, 5-6, 7-8) through communicationNumber.
 * ToString then joins the name with whichever formatted numbers are non-empty.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Contains administrative communications contact information.
    /// </summary>
    class PER
    {
        string _name;
        string _number1;
        string _number2;
        string _number3;
        /// <summary>
        /// With a null node every field stays null, so ToString returns null.
        /// </summary>
        public PER(clsNodeD nd)
        {
            if (nd != null)
            {
                _name = CUtil.GetDE(nd, 2);
                _number1 = communicationNumber(CUtil.GetDE(nd, 3), CUtil.GetDE(nd, 4));
                _number2 = communicationNumber(CUtil.GetDE(nd, 5), CUtil.GetDE(nd, 6));
                _number3 = communicationNumber(CUtil.GetDE(nd, 7), CUtil.GetDE(nd, 8));
            }
        }
        public override string ToString()
        {
            // A null name still concatenates as empty, so a missing name with a phone gives "
            // Tel:5551234".
            string s = _name;
            if (!string.IsNullOrEmpty(_number1))
            {
                s = s + " " + _number1;
            }
            if (!string.IsNullOrEmpty(_number2))
            {
                s = s + " " + _number2;
            }
            if (!string.IsNullOrEmpty(_number3))
            {
                s = s + " " + _number3;
            }
            return s;
        }
        /// <summary>
        /// A pair missing either its qualifier or its value gives "", which ToString skips. The
        /// qualifier is upper-cased before matching, so "te" becomes "Tel:"; an unknown code keeps
        /// its upper-cased text, e.g. "xy" and "123" give "XY:123".
        /// </summary>
        string communicationNumber(string q, string v)
        {
            string s = "";
            if (!string.IsNullOrEmpty(q) && !string.IsNullOrEmpty(v))
            {
                q = q.ToUpper();
                switch (q)
                {
                    case "ED":
                        s = "EDI:" + v;
                        break;

                    case "EM":
                        s = "Email:" + v;
                        break;

                    case "FX":
                        s = "Fax:" + v;
                        break;

                    case "TE":
                        s = "Tel:" + v;
                        break;

                    default:
                        s = q + ":" + v;
                        break;
                }
            }
            return s;
        }
    }
}
