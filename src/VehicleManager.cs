/*
 * Holds vehicle names, sprites and a material, reachable through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleManager : MonoBehaviour
{
    public static VehicleManager instance;
    [SerializeField]
    public List<string> vehicleNames;
    public List<Sprite> vehicleSprites;

    public Material myMat;

    void Awake()
    {
        instance = this;
    }
}
