/*
 * Holds the scrap and crystal counts and lets other scripts read or change them by string name.
 * Only "scrap" and "crystal" are recognized: add and subtract ignore any other name, and reading
 * one returns zero.
 */
using UnityEngine;

public class ResourceController : MonoBehaviour
{
    public int scrap = 100;
    public int crystal = 20;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SubtractResource(string resource, int amount)
    {
        switch (resource)
        {
            case "scrap":
                // No lower bound is applied here. The shop compares both balances against its
                // prices before it subtracts.
                scrap -= amount;
                break;
            case "crystal":
                crystal -= amount;
                break;
            default:
                break;
        }
    }

    public void AddResource(string resource, int amount)
    {
        switch (resource)
        {
            case "scrap":
                scrap += amount;
                break;
            case "crystal":
                crystal += amount;
                break;
            default:
                break;
        }
    }

    public int GetResource(string resource)
    {
        switch (resource)
        {
            case "scrap":
                return scrap;
            case "crystal":
                return crystal;
            default:
                return 0;
        }
    }
}
