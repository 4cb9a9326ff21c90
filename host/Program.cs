// The start: does the Unity player's part for this project. It builds the first scene's roots
// (GameStart.Boot), runs the loop, and takes the player's input as typed commands:
//   open ID_X          open a screen by its ID_FRAME name
//   click PATH         click an object by its path from a root, e.g. "UI Root/MainFrame/btn_Mail";
//                      "Name#N" picks the Nth of same-named siblings ("Grid/Row#2")
//   type PATH | TEXT   type TEXT into the UIInput at PATH
//   drag PATH DX DY    drag the object at PATH by DX, DY
//   key NAME           press a key for one frame (Escape, Home ...)
//   wait N             run N frames
//   print              print what the open screens show (labels, sprites, buttons)
//   quit
// After each command the loop runs on until the replies to the requests sent have been handled.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool connect = Array.IndexOf(args, "--offline") < 0;
        GameStart.Boot(connect);
        Console.WriteLine("ready");
        string line;
        while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string result;
            try
            {
                result = GameStart.Command(line.Trim());
            }
            catch (Exception e)
            {
                // As the engine does with a script's exception: reported, and the game goes on.
                Debug.LogException(e);
                result = "error: " + e.Message;
            }
            if (result == null)
            {
                break;
            }
            Console.WriteLine(result);
        }
        return 0;
    }
}
