// Stand-in for the car-controller package, which no registry serves: only what levelloader uses.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { public bool engineRunning; }
public class RCC_MobileButtons : MonoBehaviour { }
