/*
 * Records the kind of change that happened last.
 */
namespace VeldaTro.Britenix.Program
  {
  public class ArithmeticUpdated
    {
    public enum WhatChanged: short
      {
      Unknown,
      InputFlags,
      Definition,
      Text,
      ArithmeticAndText
      }
    /// <summary>
    /// Starts as Unknown, the enum's zero value, until assigned.
    /// </summary>
    public WhatChanged wcLast;
    }
  }
