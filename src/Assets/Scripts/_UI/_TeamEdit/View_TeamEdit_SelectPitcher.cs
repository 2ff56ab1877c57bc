/*
 * Exposes a single pitcher slot reference as a public field.
 */
using UnityEngine;
using PELDETRO;

public class View_TeamEdit_SelectPitcher : MonoBehaviour {
    public View_TeamEdit_PlayerPitcher SourseFielder;
}
