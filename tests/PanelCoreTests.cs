/*
 * Tests how Panel_Core finds its Panel when its object is activated. A controller takes the Panel
 * on its own GameObject without logging an error. With no Panel there, it logs exactly one error
 * and its panel stays null, while a panel assigned before activation is kept.
 */
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class PanelCoreTests : Scene
    {
        /// <summary>
        /// The subclass adds nothing, so the tests see only Panel_Core's own behaviour.
        /// </summary>
        class DialogController : Panel_Core
        {
        }

        [Fact]
        public void AControllerFindsThePanelOnItsObject()
        {
            GameObject go = Create("Dialog");
            DialogController controller = go.AddComponent<DialogController>();
            Panel panel = go.AddComponent<Panel>();
            go.SetActive(true);
            Assert.Same(panel, controller.panel);
            Assert.DoesNotContain(Host.logs, log => log.type == LogType.Error);
        }

        [Fact]
        public void WithoutAPanelItLogsAnErrorUnlessOneIsAssigned()
        {
            GameObject go = Create("NoPanel");
            DialogController controller = go.AddComponent<DialogController>();
            go.SetActive(true);
            Assert.Null(controller.panel);
            Assert.Equal(LogType.Error, Assert.Single(Host.logs).type);

            // A panel set by hand is kept.
            GameObject dialog = Create("Dialog");
            Panel panel = dialog.AddComponent<Panel>();
            GameObject other = Create("Assigned");
            DialogController assigned = other.AddComponent<DialogController>();
            // The panel lives on another object and is set before activation; it is kept, and no
            // second error joins the one already logged.
            assigned.panel = panel;
            other.SetActive(true);
            Assert.Same(panel, assigned.panel);
            Assert.Single(Host.logs);
        }
    }
}
