using System;

using Belmeto.Logger.Communication;

internal sealed class IPackOperatorMapper
{
  #region Operators

  /// <summary>
  /// Convert response entry to structure
  /// </summary>
  /// <param name="entry"></param>
  /// <returns></returns>
  public IPackOperator ToIPackOperator(MobileAccessPayload entry)
  {
    // Access type and name are mapped both ways; the index the modem gave the operator (the
    // payload's first byte) only when reading.
    return new IPackOperator
    {
      AccessType = entry.AccessType(),
      Name = entry.Name(),
      PickedOperatorIndex = entry.ReadValue().Reserved,
    };
  }

  /// <summary>
  /// Convert struct to request entry
  /// </summary>
  /// <param name="info"></param>
  /// <returns></returns>
  public MobileAccessPayload ToOperatorPayload(IPackOperator info)
  {
    var entry = new MobileAccessPayload();
    // Field setters are overloads of the same names as the getters, taking a value.
    entry.AccessType(info.AccessType);
    entry.Name(info.Name);
    return entry;
  }
  #endregion Operators
}
