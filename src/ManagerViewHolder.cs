/*
 * Types the base view holder to ManagerData; all members are inherited.
 */
using frame8.ScrollRectItemsAdapter.Classic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerViewHolder : BaseViewHolder<ManagerData>
{
}
