using System;
using System.Windows.Markup;

namespace DORLATO.DashBoard.Client.Converters {
  /// <summary>
  /// Représente une marque d'extension de balisage pour le type <see cref="System.Int32"/>.
  /// </summary>
  public class IntExtension : MarkupExtension {
    /// <summary>
    /// Initialise une nouvelle instance de la classe <see cref="DORLATO.DashBoard.Client.Converters.IntExtension"/>.
    /// </summary>
    /// <param name="value">Une chaîne représentant le nombre.</param>
    public IntExtension(string value) {
      // Text that int.TryParse rejects (null, empty, non-numeric, or outside the Int32 range)
      // yields 0 rather than an error, so a bad literal in markup silently lays out as zero.
      int number;
      if(int.TryParse(value, out number)) {
        Value = number;
      } else {
        Value = 0;
      }
    }


    /// <summary>
    /// Obtient ou définit la valeur entière contenue dans <see cref="DORLATO.DashBoard.Client.Converters.IntExtension"/>.
    /// </summary>
    public int Value { get; set; }


    /// <summary>
    /// Retourne une valeur d'objet à définir sur la propriété cible de l'objet, en
    /// fonction de la valeur de l'extension de balisage.
    /// </summary>
    /// <param name="serviceProvider">Un service fournisseur d'aide qui puisse assumer des services
    /// pour le contexte du service fournisseur.</param>
    /// <returns>
    /// L'objet ou la valeur définis par l'extension de balisage.
    /// </returns>
    public override object ProvideValue(IServiceProvider serviceProvider) {
      // Boxed as Int32 so the target property receives a number, not the original string.
      return Value;
    }
  }
}
