using System.Linq;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Represents EDI file, which contains multiple interchange/ISA##IEA## records.
  /// </summary>
  public abstract class EdiFile
  {
    /// <summary>
    /// File name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Read file from disk
    /// </summary>
    public void Read()
    {
    }

    /// <summary>
    /// Write file to disk.
    /// </summary>
    public void Write()
    {
    }

    /// <summary>
    /// Generate electronic claim file.
    /// </summary>
    /// <param name="config"></param>
    /// <returns> ISA...IEA interchange</returns>
    public static string Generate(HipaaConfiguration config) 
    {
      // Initialize
      EdiDefinition.Initialize(config);

      // Start: ISA/IEA
      var interchange = EdiExchange.Create(config);
      // Initialize must run first, because every segment Build call reads its delimiters from
      // EdiDefinition.The.
      return interchange.ToString();
    }

    /// <summary>
    /// Must be implemented by sub class.
    /// </summary>
    /// <returns></returns>
    internal abstract string Build();
  }
}
