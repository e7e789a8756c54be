// Stand-in for the frame8 ScrollRectItemsAdapter (classic list): rows are a plain list of views
// holders whose roots are children of the adapter's own transform.
using System.Collections.Generic;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Classic
{
    public class CAbstractViewsHolder
    {
        public RectTransform root;
        public int ItemIndex;

        /// <summary>Instantiates the row prefab as root and collects its views.</summary>
        public void Init(RectTransform rootPrefab, int itemIndex)
        {
            root = Object.Instantiate(rootPrefab, null);
            ItemIndex = itemIndex;
            CollectViews();
        }

        public virtual void CollectViews()
        {
        }
    }

    public abstract class ClassicSRIA<T> : MonoBehaviour where T : CAbstractViewsHolder
    {
        readonly List<T> holders = new List<T>();

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected abstract T CreateViewsHolder(int itemIndex);

        protected abstract void UpdateViewsHolder(T vh);

        public void ResetItems(int count)
        {
            RemoveItems(0, holders.Count);
            InsertItems(0, count);
        }

        public void InsertItems(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var vh = CreateViewsHolder(index + i);
                vh.root.parent = transform;
                holders.Insert(index + i, vh);
            }
            Refresh(index);
        }

        public void RemoveItems(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Destroy(holders[index].root.gameObject);
                holders.RemoveAt(index);
            }
            Refresh(index);
        }

        /// <summary>Renumbers the rows from index on and updates their views.</summary>
        void Refresh(int index)
        {
            for (int i = 0; i < holders.Count; i++)
            {
                if (i >= index || holders[i].ItemIndex != i)
                {
                    holders[i].ItemIndex = i;
                    UpdateViewsHolder(holders[i]);
                }
            }
        }
    }
}

namespace frame8.ScrollRectItemsAdapter.Util
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public static class UtilPlaceholder
    {
    }
}

namespace frame8.Logic.Misc.Other.Extensions
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public static class ExtensionsPlaceholder
    {
    }
}

namespace ClassicSRIA
{
    /// <summary>Placeholder: the game names this namespace only in a using line.</summary>
    public static class ClassicSRIAPlaceholder
    {
    }
}
