/*
 * Makes a shop icon draggable. Pressing the mouse on its collider starts a drag, the icon follows
 * the cursor, and releasing it tries to place a tower. Placement works only on a Grid-tagged
 * collider with no Tower-tagged collider at the same point and with enough scrap and crystal, and
 * it then deducts both prices. The icon returns to its start position after every drop. Hovering
 * fills the shared details panel from the prefab's Turret or Manipulator component, and dragging
 * hides that panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTower : MonoBehaviour
{
    public GameObject towerPrefab;
    public GameObject ShopItemDetails;
    public int scrapPrice = 30;
    public int crystalPrice = 10;

    private bool isDragging;
    private bool canMove;
    private Collider2D collider;
    private Vector3 startPosition;
    private GameObject resourceController;
    private ResourceController resourceControllerScript;

    void Start()
    {
        collider = GetComponent<Collider2D>();
        canMove = false;
        isDragging = false;
        startPosition = transform.position;

        resourceController = GameObject.FindWithTag("ResourceController");
        resourceControllerScript = resourceController.GetComponent<ResourceController>();
    }

    void Update()
    {
        HandleDrag();
    }

    void HandleDrag()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            // A drag starts only when the collider found at the cursor is this icon's own.
            if (collider == Physics2D.OverlapPoint(pos))
            {
                canMove = true;
            }
            else
            {
                canMove = false;
            }

            if (canMove) isDragging = true;
        }

        if (isDragging)
        {
            // Assigning the Vector2 sets z to zero, which keeps the icon on the 2D plane while it
            // follows the cursor.
            transform.position = pos;
            ShopItemDetails.SetActive(false);
        }

        if (Input.GetMouseButtonUp(0) && isDragging)
        {
            HandleDrop();
        }
    }

    void HandleDrop()
    {
        canMove = false;
        isDragging = false;

        bool hasResources = true;
        // Both balances must cover their prices. For example, 40 scrap and 5 crystal against
        // prices of 30 and 10 fails on crystal.
        if (resourceControllerScript.GetResource("scrap") < scrapPrice || resourceControllerScript.GetResource("crystal") < crystalPrice)
        {
            hasResources = false;
        }

        // The icon has been following the cursor, so its current position is the drop point.
        Collider2D[] colliders = Physics2D.OverlapPointAll(transform.position);
        Vector3? dropPosition = null;
        bool hasTower = false;

        if (colliders != null)
        {
            foreach (Collider2D collider in colliders)
            {
                if (collider.gameObject.tag == "Grid")
                {
                    // If several Grid colliders overlap, the last one found sets the drop
                    // position.
                    dropPosition = collider.gameObject.transform.position;
                }
                else if (collider.gameObject.tag == "Tower")
                {
                    hasTower = true;
                }
            }
        }

        if (dropPosition != null && !hasTower && hasResources)
        {
            // The tower spawns at the grid cell's position, not at the cursor, so it snaps onto
            // the cell.
            Instantiate(towerPrefab, (Vector3)dropPosition, Quaternion.identity);
            resourceControllerScript.SubtractResource("scrap", scrapPrice);
            resourceControllerScript.SubtractResource("crystal", crystalPrice);
        }

        transform.position = startPosition;
    }

    /// <summary>
    /// Looks up the panel's child elements by fixed names on every hover.
    /// </summary>
    void OnMouseEnter()
    {
        /* Defender */
        Text name = ShopItemDetails.transform.Find("Name").GetComponent<Text>();
        Text damage = ShopItemDetails.transform.Find("Damage").GetComponent<Text>();
        Text range = ShopItemDetails.transform.Find("Range").GetComponent<Text>();
        Text fireRate = ShopItemDetails.transform.Find("FireRate").GetComponent<Text>();
        Text accuracy = ShopItemDetails.transform.Find("Accuracy").GetComponent<Text>();

        Text description = ShopItemDetails.transform.Find("Description").GetComponent<Text>();
        Text priceScrap = ShopItemDetails.transform.Find("PriceScrap").GetComponent<Text>();
        Text priceCrystal = ShopItemDetails.transform.Find("PriceCrystal").GetComponent<Text>();
        SpriteRenderer sprite = ShopItemDetails.transform.Find("Sprite").GetComponent<SpriteRenderer>();

        Turret turretScript = towerPrefab.GetComponent<Turret>();
        Manipulator manipulatorScript = towerPrefab.GetComponent<Manipulator>();

        sprite.sprite = towerPrefab.GetComponent<SpriteRenderer>().sprite;

        if (turretScript != null)
        {
            name.text = turretScript.type;
            damage.text = turretScript.damage.ToString();
            range.text = turretScript.range.ToString();
            fireRate.text = turretScript.fireRate.ToString();
            // Accuracy is shown as 100 minus the spread angle; for example, spread 10 displays 90.
            accuracy.text = (100 - turretScript.spread).ToString();
            description.text = turretScript.description;
            priceScrap.text = scrapPrice.ToString();
            priceCrystal.text = crystalPrice.ToString();
        }

        // If the prefab has both components, these manipulator values overwrite the turret values.
        if (manipulatorScript != null)
        {
            name.text = manipulatorScript.type;
            damage.text = manipulatorScript.damage.ToString();
            range.text = manipulatorScript.range.ToString();
            fireRate.text = "-";
            accuracy.text = "-";
            description.text = manipulatorScript.description;
            priceScrap.text = scrapPrice.ToString();
            priceCrystal.text = crystalPrice.ToString();
        }

        ShopItemDetails.SetActive(true);
    }

    void OnMouseExit()
    {
        ShopItemDetails.SetActive(false);
    }
}
