using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm.Parser
{
  /// <summary>
  /// CanParseLine gets only the first letter of a line; ParseLine then receives the whole line.
  /// </summary>
  public interface IDataNormParser
  {
    /// <summary>
    /// Gibt ein wenn der Parser mit der Satzart umgehen kann.
    /// </summary>
    /// <param name="pStartingLetter">Satzart.</param>
    /// <returns>wenn der Parser mit der Satzart umgehen kann.</returns>
    bool CanParseLine(char pStartingLetter);

    /// <summary>
    /// Interpretiert die Zeile.
    /// </summary>
    /// <param name="pLine">Zeile.</param>
    /// <returns>Interpretierter Satz.</returns>
    DataNormSatz ParseLine(string pLine);
  }
}
