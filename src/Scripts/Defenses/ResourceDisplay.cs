/*
 * Shows the count of one named resource in a UI Text and reads it again from the resource
 * controller every frame; an unknown name shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceDisplay : MonoBehaviour
{
    public GameObject resourceController;
    public string resourceName;

    private Text resourceText;
    private ResourceController resourceScript;

    void Start()
    {
        resourceScript = resourceController.GetComponent<ResourceController>();
        resourceText = GetComponent<Text>();
    }

    void Update()
    {
        resourceText.text = resourceScript.GetResource(resourceName).ToString();
    }
}
