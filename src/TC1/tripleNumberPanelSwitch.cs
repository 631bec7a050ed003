/*
 * Manages ten triple-number panels and their tab headers. Switch and panSwitcher show only the
 * chosen panel and restyle every header. The chosen tab becomes selected, tabs with a positive
 * stake in their hundred block of UIManager's seatBetDict become bet, and the rest become
 * unselected. The chosen index is then stored in UIManager, and panSwitcher also plays the button
 * sound. Both arrays need at least ten entries.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TC1
{
    public class tripleNumberPanelSwitch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject[] tripleNumberPan;
        public Button[] tripleBetTabHeader;
        public Sprite enableSprite, disableSprite, betSprite, highlightedSprite;


        /// <summary>
        /// ChangeTabSprite has no case for HIGHLIGHTED, because Tab swaps the hover sprite itself.
        /// </summary>
        public enum TabState
        {
            HIGHLIGHTED,
            SELECTED,
            UNSELECTED,
            BET
        }
        public void Switch(int panNo)
        {
            // Every panel is deactivated first and only panNo is reactivated. A panNo outside 0 to
            // 9 leaves all panels hidden and no tab selected.
            for (int i = 0; i < 10; i++)
            {
                tripleNumberPan[i].SetActive(false);
                if(i == panNo)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                    tripleNumberPan[panNo].SetActive(true);
                    
                }
                else if (IsBetExists(i))
                {
                    ChangeTabSprite(i, TabState.BET);
                }
                else
                {
                    ChangeTabSprite(i, TabState.UNSELECTED);
                }
            }
            UIManager.Instance.tripleBetTabIndex = panNo;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("click");
        }
        public void panSwitcher(int panNo)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            for (int i = 0; i < 10; i++)
            {
                tripleNumberPan[i].SetActive(false);
                if (i == panNo)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                    tripleNumberPan[panNo].SetActive(true);
                }
                else if(IsBetExists(i))
                {
                    ChangeTabSprite(i, TabState.BET);
                }
                else
                {
                    ChangeTabSprite(i, TabState.UNSELECTED);
                }
            }
            UIManager.Instance.tripleBetTabIndex=panNo;
        }

        /// <summary>
        /// Returns the panel at panelIndex for 0 to 9 and null otherwise. GroupBtnScript uses it to
        /// map the key "430" to panel 4.
        /// </summary>
        public GameObject GetTabById(int panelIndex)
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == panelIndex)
                {
                    return tripleNumberPan[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Tab n owns the three-digit keys from n*100 to n*100+99, so tab 4 checks "400" to "499".
        /// Only a positive stake marks the tab; entries of zero do not.
        /// </summary>
        public bool IsBetExists(int panelIndex)
        {
            int start = panelIndex * 100;
            int end = start + 100;
            bool bet = false;
            for (int i=start;i<end;i++)
            {
                string key = i.ToString("D3");
                if (UIManager.Instance.seatBetDict.ContainsKey(key))
                {
                    int value = UIManager.Instance.seatBetDict[key];
                    if(value>0)
                    {
                        bet = true;
                        break;
                    }
                }
            }
            return bet;
        }
        /// <summary>
        /// Selected and bet tabs sit at local y 1 and unselected tabs at y 2. HIGHLIGHTED matches
        /// no case and changes nothing.
        /// </summary>
        public void ChangeTabSprite(int tabIndex, TabState tabState)
        {
            RectTransform rectTransform = tripleBetTabHeader[tabIndex].GetComponent<RectTransform>();
            Image image = tripleBetTabHeader[tabIndex].GetComponent<Image>();
            Tab tab= tripleBetTabHeader[tabIndex].GetComponent<Tab>();
            switch (tabState)
            {
                case TabState.BET:
                    image.sprite = betSprite;
                    rectTransform.localPosition = new Vector2(rectTransform.localPosition.x, 1);
                    tab.isSelected=false;
                    tab.isBet=true;
                    break;
                case TabState.SELECTED:
                    image.sprite = enableSprite;
                    tab.isSelected=true;
                    tab.isBet=false;
                    rectTransform.localPosition = new Vector2(rectTransform.localPosition.x, 1);
                    break;
                case TabState.UNSELECTED:
                    image.sprite = disableSprite;
                    rectTransform.localPosition = new Vector2(rectTransform.localPosition.x, 2);
                    tab.isSelected=false;
                    tab.isBet=false;
                    break;
            }
        }

        /// <summary>
        /// Restyles the headers from the stored tab index without checking bets, so no tab ends up
        /// in the bet state. The panels are not touched.
        /// </summary>
        public void Reset()
        {
            for (int i=0;i<10;i++)
            {
                if (UIManager.Instance.tripleBetTabIndex == i)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                }
                else
                {
                    ChangeTabSprite(i, TabState.UNSELECTED);
                }
            }
        }

        /// <summary>
        /// Only the tabState field of each Tab changes, with tab 0 set to selected. Sprites, flags
        /// and panels stay as they were.
        /// </summary>
        public void ResetTabs()
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == 0)
                {
                    tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.SELECTED;
                }
                else
                {
                    tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.UNSELECTED;
                }
            }
        }
    }
}
