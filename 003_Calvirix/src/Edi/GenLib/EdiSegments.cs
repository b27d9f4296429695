using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Segment collection for a loop. ofter use to add explicit senment, such as SE for Transaction loop.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class EdiSegments<T> : IDataItem where T : EdiSegment
  {
    /// <summary>
    /// collection of segment.
    /// </summary>
    private List<T> _Segments = new List<T>();

    /// <summary>
    /// Add segment to the loop.
    /// </summary>
    /// <param name="Segment"></param>
    public void Add(T Segment)
    {
      this._Segments.Add(Segment);
    }

    /// <summary>
    /// Build segment chain.
    /// </summary>
    /// <returns></returns>
    public string Build()
    {
      var segText = new StringBuilder();
      foreach(var seg in this._Segments)
      {
        segText.Append(seg.Build());
      }
      return segText.ToString();
    }
  }
}
