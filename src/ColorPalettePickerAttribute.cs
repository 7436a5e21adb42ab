using System;
using System.Linq;
using AdvancedInspector;

/// <summary>
/// Attribute to pick a specific color from a palette
/// </summary>
public class ColorPalettePickerAttribute : FieldAttribute, IListAttribute {
  /// <summary>
  /// Creates a new ColorPalettePickerAttribute instance
  /// </summary>
  /// <param name="fileName">Palette file name</param>
  public ColorPalettePickerAttribute(string fileName) {
    // The name is stored exactly as given, with no checks, and the private setter keeps it fixed
    // afterwards.
    FileName = fileName;
  }

  /// <summary>
  /// Gets the palette file name
  /// </summary>
  public string FileName { get; private set; }
}
