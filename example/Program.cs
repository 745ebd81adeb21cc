using System;
using System.Windows.Forms;

using Mongoose.WinStudio.Util;

namespace Mongoose.WinStudio.Example
{
  // a caller of the shared hub: one tool action raised for each command-line argument
  class Program
  {
    static void Main(string[] args)
    {
      Dispatch.Instance.OnToolAction += (sender, action) => Console.WriteLine(sender.Text + ": " + action);
      ToolStripButton button = new ToolStripButton("Tool");
      foreach (string arg in args)
      {
        try
        {
          Dispatch.Instance.PerformToolAction(button, arg);
        }
        catch (ArgumentException e)
        {
          Console.WriteLine(arg + ": " + e.Message);
        }
      }
    }
  }
}
