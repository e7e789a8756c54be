/*
 * Row holder for a scrolling manager list: CollectViews looks up the row's child widgets by name,
 * and UpdateViews fills them from one ManagerData. CollectViews has to run before UpdateViews,
 * because UpdateViews writes to the fields it sets.
 */
using frame8.ScrollRectItemsAdapter.Classic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BaseViewHolder<T> : CAbstractViewsHolder where T : ManagerData
{
    public Image photo;
    public TextMeshProUGUI name;
    public TextMeshProUGUI level;
    public TextMeshProUGUI description;
    public Button employBtn;
    public TextMeshProUGUI employText;
    public Button recycleBtn;

    /// <summary>
    /// The paths must match the child names in the row prefab. Transform.Find returns null for a
    /// missing child, and GetComponent on that null then throws.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();
        photo = root.Find("ManagerPhoto").GetComponent<Image>();
        name = root.Find("ManagerName").GetComponent<TextMeshProUGUI>();
        level = root.Find("ManagerLevel").GetComponent<TextMeshProUGUI>();
        description = root.Find("ManagerDescription").GetComponent<TextMeshProUGUI>();
        employBtn = root.Find("EmployBtn").GetComponent<Button>();
        employText = root.Find("EmployBtn/Text").GetComponent<TextMeshProUGUI>();
        recycleBtn = root.Find("RecycleBtn").GetComponent<Button>();
    }

    public virtual void UpdateViews(T data)
    {
        name.text = data.name;
        level.text = data.level;
        // The recycle button starts hidden on every refresh.
        recycleBtn.gameObject.SetActive(false);
        // The level text is tinted with the hex colour that getLevelColor picks for the record's
        // level string.
        ColorUtility.TryParseHtmlString(data.getLevelColor(),out Color color);
        level.color = color;
        description.text = data.description;
    }
}
