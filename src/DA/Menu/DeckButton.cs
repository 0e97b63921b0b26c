/*
 * Menu button for a catalog item. Setting Item writes its localized name and loads a theme
 * background, and IsOpen shows or hides the content object.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace DA.Menu
{
    public class DeckButton : MonoBehaviour
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private Text _carName;
        [SerializeField] private Image _background;

        private ContentInfoScriptable _item;

        public bool IsOpen
        {
            get { return _content.activeSelf; }
            set { _content.SetActive(value); }
        }

        public ContentInfoScriptable Item
        {
            get { return _item; }
            set
            {
                _item = value;
                // A null item clears the name but keeps the previous background, because
                // ForceTheme runs only for a non-null item.
                _carName.text = value == null ? "" : LocalizationManager.Instance.GetString(value.contentInfo.localizationKey);
                if (value != null)
                {
                    ForceTheme(value.theme);
                }
            }
        }

        public int ItemId
        {
            // -1 marks an empty button.
            get { return _item == null ? -1 : _item.id; }
        }

        public void ForceTheme(LevelTheme theme)
        {
            // The path is "Themes/" plus the enum name. When no such sprite exists, Resources.Load
            // returns null.
            _background.sprite = Resources.Load<Sprite>("Themes/" + theme);
        }
    }
}
