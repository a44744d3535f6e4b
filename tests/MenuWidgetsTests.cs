/*
 * Drives an info-log widget through one message cycle on the engine clock: the label rises into
 * place, a second message sent meanwhile is ignored, the text holds for its show time and then the
 * widget fades out.
 */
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
            // Sent while the first message is still rising, so the label keeps the first text.
            log.ShowText("dropped while rising");
            Assert.Equal("Wood +1", label.text);
            Assert.Equal(1, widget.alpha);
            Assert.InRange(label.transform.localPosition.y, 7f, 10f);

            // Across the waits from the start (0.7, 1.4, 1.9 and 2.9 s), the label has settled at
            // 0, is still fully visible, is part-faded and is then gone.
            Engine.Run(0.5f);
            Assert.Equal(0, label.transform.localPosition.y);
            Engine.Run(0.7f);
            Assert.Equal(1, widget.alpha);
            Engine.Run(0.5f);
            Assert.InRange(widget.alpha, 0.01f, 0.99f);
            Engine.Run(1f);
            Assert.Equal(0, widget.alpha);
        }
    }
}
