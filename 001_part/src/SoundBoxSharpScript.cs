using UnityEngine;

/// <summary>
/// The C# name of SoundBox, under which the menus look it up.
/// </summary>
public class SoundBoxSharpScript : SoundBox {
}
