/*
 * Menu button for a helmet catalog item. Setting Item shows its localized name, or blank for null,
 * and ItemId gives -1 when nothing is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DA.Menu
{
    public class HelmetButton : MonoBehaviour
    {
        [SerializeField] private Text _helmetName;

        private ContentInfoScriptable _item;

        public ContentInfoScriptable Item
        {
            get { return _item; }
            set
            {
                _item = value;
                _helmetName.text = value == null ? "" : LocalizationManager.Instance.GetString(value.contentInfo.localizationKey);
            }
        }

        public int ItemId
        {
            get { return _item == null ? -1 : _item.id; }
        }
    }
}
