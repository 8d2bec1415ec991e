/*
 * Tags a vehicle button with its model, set when the grid is built and read on click.
 */
using UnityEngine;

public class BunnyVehicleID : MonoBehaviour
{
    public CharacterModels vehicleID;
}
