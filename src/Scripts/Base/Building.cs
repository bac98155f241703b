using UnityEngine;

public class Building : MonoBehaviour
{
    public GameObject baseController;

    private Base baseScript;

    // Start is called before the first frame update
    void Start()
    {
        baseScript = baseController.GetComponent<Base>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hits are forwarded to the base controller by method name, so Base must keep
    /// ApplyCourseDamage and ApplyHealthDamage under these names.
    /// </summary>
    public void ApplyCourseDamage(int amount)
    {
        baseController.SendMessage("ApplyCourseDamage", amount);
    }

    public void ApplyHealthDamage(int amount)
    {
        baseController.SendMessage("ApplyHealthDamage", amount);
    }
}
