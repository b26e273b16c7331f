/*
 * Stores a mission name, "Level1" by default, on a component marked to run in edit mode.
 */
using PathologicalGames;
using UnityEngine;

[ExecuteInEditMode]
public class CreateMapGame : MonoBehaviour
{
    public string MissionName = "Level1";
}
