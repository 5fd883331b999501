using UnityEngine;

/// <summary>
/// The story manager of a scene sits on the player camera (tag "Spielercam"); the player's talks and
/// reported defeats reach it here.
/// </summary>
public interface IStoryManager
{
    void InteraktionBegonnen(GameObject g);

    void HatInteragiert(GameObject g);
}
