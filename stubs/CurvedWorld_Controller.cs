// Stand-in for the CurvedWorld shader package's controller: it holds the bend values, no shader reads them.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X;
        public float _V_CW_Bend_Y;
    }
}
