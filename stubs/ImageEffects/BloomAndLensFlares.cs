// Stand-in for Unity's standard image effect BloomAndLensFlares (Standard Assets). A plain camera component; nothing is rendered.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
}
