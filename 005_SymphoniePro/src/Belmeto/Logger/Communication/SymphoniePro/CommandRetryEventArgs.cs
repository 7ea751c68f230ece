namespace Belmeto.Logger.Communication.SymphoniePro
{
  using System;
  using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

  /// <summary>Event args for when the RETRY routine is run.</summary>
  public class CommandRetryEventArgs : EventArgs
  {
    private ushort command;

    private RouteFlag routeFlag;

    /// <summary>
    /// The array reference is stored as given, so later changes by either side are seen by both.
    /// </summary>
    private byte[] payload;

    private byte numberOfAttempts;

    /// <summary>Initializes a new instance of the <see cref="CommandRetryEventArgs"/> class.
    /// Default constructor for this event argument class.</summary>
    public CommandRetryEventArgs()
    {
    }

    public ushort FlitCommand
    {
      get
      {
        return this.command;
      }

      set
      {
        this.command = value;
      }
    }

    public RouteFlag RouteFlag
    {
      get
      {
        return this.routeFlag;
      }

      set
      {
        this.routeFlag = value;
      }
    }

    public byte[] Payload
    {
      get
      {
        return this.payload;
      }

      set
      {
        this.payload = value;
      }
    }

    /// <summary>
    /// A byte, so the count tops out at 255.
    /// </summary>
    public byte NumberOfAttempts
    {
      get
      {
        return this.numberOfAttempts;
      }

      set
      {
        this.numberOfAttempts = value;
      }
    }
  }
}
