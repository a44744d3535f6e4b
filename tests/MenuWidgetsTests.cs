using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuWidgetsTests : EngineTest
    {
        [Fact]
        public void InfoLogTextRisesFallsHoldsAndFades()
        {
            var widget = new GameObject("InfoLog").AddComponent<UIWidget>();
            var label = new GameObject("Text").AddComponent<UILabel>();
            label.transform.parent = widget.transform;
            var log = widget.gameObject.AddComponent<InfoLogTextController>();
            log.WidgetToFade = widget;
            log.TextLabel = label;
            log.TextShowTime = 1;
            widget.alpha = 0;

            log.ShowText("Wood +1");
            Engine.Run(0.2f);
            log.ShowText("dropped while rising");
            Assert.Equal("Wood +1", label.text);
            Assert.Equal(1, widget.alpha);
            Assert.InRange(label.transform.localPosition.y, 7f, 10f);

            Engine.Run(0.5f);
            Assert.Equal(0, label.transform.localPosition.y);
            Engine.Run(0.7f);
            Assert.Equal(1, widget.alpha);
            Engine.Run(0.5f);
            Assert.InRange(widget.alpha, 0.01f, 0.99f);
            Engine.Run(1f);
            Assert.Equal(0, widget.alpha);
        }

        [Fact]
        public void ConfirmDialogFromItsViewRunsTheActionAndCloses()
        {
            new GameObject("UI Root").AddComponent<UIRoot>();
            var dialog = (UiConfirmDialogPanel)UiMenuPanel.ShowPanel(UiMenuPanel.ConfirmDialogPanelPrefabPath);
            dialog.Init(new Dictionary<string, object> { { "text", "NewGameWarning" } });
            var confirmed = 0;
            dialog.OnConfirm = () => confirmed++;
            Engine.Step();

            Assert.Equal("NewGameWarning", dialog.WarningText.text);
            Assert.True(dialog.YesButton.transform.IsChildOf(dialog.transform));
            UICamera.Click(dialog.YesButton.gameObject);
            Assert.Equal(1, confirmed);
            Assert.True(dialog);
            Engine.Step();
            Assert.False(dialog);
            Assert.Null(GameObject.Find("YesButton"));
        }

        [Fact]
        public void BackButtonOfWarningDialogClosesIt()
        {
            new GameObject("UI Root").AddComponent<UIRoot>();
            var dialog = UiMenuPanel.ShowPanel(UiMenuPanel.WarningDialogPanelPrefabPath);
            Engine.Step();
            UICamera.Click(((UiWarningDialogPanel)dialog).BackButton.gameObject);
            Engine.Step();
            Assert.True(dialog == null);
        }

        [Fact]
        public void LanguageSelectorStartsFromTheSystemLanguageAndCyclesKeepingTheChoice()
        {
            Application.systemLanguage = SystemLanguage.Russian;
            var go = new GameObject("LanguageButton");
            var selector = go.AddComponent<LanguageSelector>();
            selector.FlagSprite = go.AddComponent<UISprite>();
            Engine.Step();
            Assert.Equal("Russian", Localization.language);
            Assert.Equal("Flag_Russia", selector.FlagSprite.spriteName);

            for (var i = 0; i < 6; i++)
            {
                UICamera.Click(go);
            }
            Assert.Equal("English", Localization.language);
            Engine.Step();
            PlayerPrefs.Reload();
            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            Application.systemLanguage = SystemLanguage.English;
        }
    }
}
