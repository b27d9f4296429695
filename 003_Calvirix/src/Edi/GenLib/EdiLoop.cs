using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Generic EDI Loop and Transaction.
  /// </summary>
  public abstract class EdiLoop : EdiDataItem , IDataItem
  {
    /// <summary>
    /// Generic sequence list
    /// </summary>
    protected List<string> _Sequence;

    /// <summary>
    /// ID of Loop
    /// </summary>
    public string LoopID { get; set; }

    /// <summary>
    /// build all child elements starting with root by generate list of children sequence.
    /// </summary>
    /// <returns></returns>
    public virtual string Build()
    {
      var topLevel = new List<IDataItem>();

      // _Sequence lists property names in output order; a name that matches no property makes
      // GetProperty return null and throws.
      foreach(var nextProp in this._Sequence)
      {
        var d = this.GetType().GetProperty(nextProp).GetValue(this) as IDataItem;
        // Properties that are null or not IDataItem are skipped, so unset optional children emit
        // nothing.
        if(d != null)
        {
          topLevel.Add(d);
        }
      }

      var memText = new StringBuilder();
      foreach(var item in topLevel)
      {
        memText.Append(item.Build());
      }
      return memText.ToString();
    }
  }
}
