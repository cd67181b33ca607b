// Stand-in for the ThreeEyedGames decal asset (Decalicious): the Decal component with the material it projects.
// Nothing renders, so the decal only keeps its material.
using UnityEngine;

namespace ThreeEyedGames
{
    public class Decal : MonoBehaviour
    {
        public Material Material;
    }
}
