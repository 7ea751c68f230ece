/*
 * Plain record of a user note: an ID, a timestamp, the username and the note string in Note1.
 */
using Belmeto.SymProCommon.Enums;
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
  public class Note
  {
    public int NoteID { get; set; }

    public DateTime TimeStamp { get; set; }

    public string Username { get; set; }

    public string Note1 { get; set; }
  }
}
