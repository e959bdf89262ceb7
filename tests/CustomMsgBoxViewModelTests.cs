/*
 * xUnit tests of CustomMsgBoxViewModel. Each of the two button commands stores its own number as
 * SelectedResult and raises ClosingRequest once, and a null caption hides its button.
 */
using Xunit;

namespace BelneLia.Pims.Reporting.CaseComparison.Tests
{
    public class CustomMsgBoxViewModelTests
    {
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void EachButtonSetsItsResultAndAsksToClose(int Button)
        {
            var viewModel = new CustomMsgBoxViewModel("Proceed?", "Yes", "No");
            int closingRequests = 0;
            viewModel.ClosingRequest += (sender, e) => closingRequests++;

            (Button == 1 ? viewModel.OnButton1Command : viewModel.OnButton2Command).Execute(null);

            Assert.Equal(Button, viewModel.SelectedResult);
            Assert.Equal(1, closingRequests);
        }

        [Fact]
        public void NullCaptionCollapsesItsButton()
        {
            var viewModel = new CustomMsgBoxViewModel("Done", "OK", null);

            // Visibility is exposed as the text of a WPF Visibility name, so the assertions
            // compare strings.
            Assert.Equal("Visible", viewModel.Button1Visibility);
            Assert.Equal("Collapsed", viewModel.Button2Visibility);
        }
    }
}
