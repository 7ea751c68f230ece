/*
 * Holds a two-byte FlagState struct and exposes each byte as a bool. Setters store 1 or 0.
 * ReadValue and WriteValue get or replace the whole struct at once, so they and the flag accessors
 * all act on the same State field.
 */
using System.Runtime.InteropServices;

using Belmeto.Logger.Communication.SymphoniePro.Payload;

/// <summary>
/// Payload holding two on/off flags
/// </summary>
internal sealed class ConfigurablePayload : BasePayload<ConfigurablePayload.FlagState>
{
  internal FlagState State;

  public ConfigurablePayload()
  {
  }

  public override FlagState ReadValue()
  {
    return State;
  }

  public override void WriteValue(FlagState value)
  {
    State = value;
  }

  /// <summary>
  /// Only a byte of exactly 1 reads as true; any other nonzero value, such as 2, reads as false.
  /// </summary>
  public bool FirstFlag()
  {
    return State.FirstFlag == 1;
  }

  public void FirstFlag(bool value)
  {
    State.FirstFlag = (byte)(value ? 1 : 0);
  }

  public bool SecondFlag()
  {
    return State.SecondFlag == 1;
  }

  public void SecondFlag(bool value)
  {
    State.SecondFlag = (byte)(value ? 1 : 0);
  }

  /// <summary>
  /// Sequential layout with Pack = 1 keeps the struct at exactly two adjacent bytes with no
  /// padding.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  internal struct FlagState
  {
    public byte FirstFlag;
    public byte SecondFlag;
  }
}
