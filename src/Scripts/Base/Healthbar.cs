using UnityEngine;

public class Healthbar : MonoBehaviour
{
    public GameObject baseController;
    public Sprite[] spriteArray;

    private Base baseScript;
    private SpriteRenderer renderer;

    // Start is called before the first frame update
    void Start()
    {
        baseScript = baseController.GetComponent<Base>();
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Integrity is used directly as the sprite index, so sprite i stands for integrity i.
        // Values at or above the array length clear the sprite.
        if (baseScript.baseIntegrity < spriteArray.Length)
        {
            renderer.sprite = spriteArray[baseScript.baseIntegrity];
        }
        else
        {
            renderer.sprite = null;
        }
    }
}
