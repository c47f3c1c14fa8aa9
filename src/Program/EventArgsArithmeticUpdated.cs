/*
 * Event arguments that pair a source object with an ArithmeticUpdated record of what changed.
 */
using System;

namespace VeldaTro.Britenix.Program
  {
  public class EventArgsArithmeticUpdated: EventArgs
    {
    public object who;
    public ArithmeticUpdated au;
    /// <summary>
    /// Stores both arguments as given, without checking them for null.
    /// </summary>
    public EventArgsArithmeticUpdated (
    object Who,
    ArithmeticUpdated AU
    )
      {
      who = Who;
      au = AU;
      }
    }
  }
