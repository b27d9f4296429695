using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// EDI loop is a group of segments, either a master loop or subordinate loop. 
  /// </summary>
  /// <typeparam name="T">Inherits from EdiLoop</typeparam>
  /// <remarks>instantiate a type T to get the list.  Then call Add(T instance) method to add T instance to the loop</remarks>
  public class EdiLoops<T> : IDataItem where T : EdiLoop
  {
    /// <summary>
    /// All loops.
    /// </summary>
    public List<T> DataLoops { get; set;} = new List<T>();

    /// <summary>
    /// Add a loop to the collection.
    /// </summary>
    /// <param name="loop"></param>
    public void Add(T loop)
    {
      DataLoops.Add(loop);
    }

    /// <summary>
    /// Appends in the given order, and loops build in insertion order.
    /// </summary>
    public void AddRange(IEnumerable<T> loops)
    {
      DataLoops.AddRange(loops);
    }

    /// <summary>
    /// Build all loops.
    /// </summary>
    /// <returns></returns>
    public string Build()
    {
      var loopText = new StringBuilder();

      // An empty collection emits no segments and adds nothing to the SE segment count.
      if(DataLoops == null || DataLoops.Count == 0) 
      { 
        return string.Empty;
      }
      else
      {
        for (int i = 0; i < DataLoops.Count; i++)
        {
          loopText.Append(DataLoops[i].Build());
        }       
      }
      
      return loopText.ToString();         
    }
  }
}
