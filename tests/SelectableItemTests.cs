/*
 * Checks the order in which the IsSelected setter calls the static hooks: children, then parent,
 * then Update. A raised UpdatingParent skips the children hook, and a raised UpdatingChild skips
 * the parent hook.
 */
using System.Collections.Generic;
using BelneLia.Pims.Reporting.CaseComparison.DataModel;
using Xunit;

namespace BelneLia.Pims.Reporting.CaseComparison.Tests
{
    public class SelectableItemTests
    {
        [Fact]
        public void SelectionReachesChildrenAndParentUnlessItsCounterIsRaised()
        {
            var calls = new List<string>();
            SelectableItem.CheckMyChildren = x => calls.Add("children " + x.NodeName);
            SelectableItem.UpdateParent = x => calls.Add("parent " + x.NodeName);
            SelectableItem.Update = () => calls.Add("update");
            // A top-level node with no children is enough, because the hooks are recording lambdas
            // that never walk the tree.
            ISelectableItem section = SelectableItemFactory.Create("COSTS & PRICES", null);
            try
            {
                section.IsSelected = true;
                Assert.Equal(new[] { "children COSTS & PRICES", "parent COSTS & PRICES", "update" }, calls);

                calls.Clear();
                SelectableItem.UpdatingParent++;
                // Setting false still calls every enabled hook, because the setter does not
                // compare the new value with the old one.
                section.IsSelected = false;
                SelectableItem.UpdatingParent--;
                Assert.Equal(new[] { "parent COSTS & PRICES", "update" }, calls);

                calls.Clear();
                SelectableItem.UpdatingChild++;
                section.IsSelected = true;
                SelectableItem.UpdatingChild--;
                Assert.Equal(new[] { "children COSTS & PRICES", "update" }, calls);
                Assert.True(section.IsSelected);
            }
            finally
            {
                // The hooks are static and shared by every SelectableItem, so they are cleared
                // even when an assertion fails. Other tests then do not record into this list.
                SelectableItem.CheckMyChildren = null;
                SelectableItem.UpdateParent = null;
                SelectableItem.Update = null;
            }
        }
    }
}
