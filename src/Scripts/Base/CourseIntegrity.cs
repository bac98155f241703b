using UnityEngine;
using UnityEngine.UI;

public class CourseIntegrity : MonoBehaviour
{
    public GameObject baseController;

    private Base baseScript;
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        baseScript = baseController.GetComponent<Base>();
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Format "f1" gives one decimal place, so 87.5 shows as "87.5%".
        text.text = baseScript.courseIntegrity.ToString("f1") + "%";
    }
}
