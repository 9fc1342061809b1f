using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CylaTia;
using Xunit;

namespace CylaTia.Tests
{
	// Every test that shows a message box stands here, so that no two boxes are open at once.
	public class DialogTests
	{
		// Runs show, answering each message box that it opens with the button that the next of answers names; gives back their texts.
		private static List<string> Answer(Action show, params string[] answers)
		{
			List<string> texts = new List<string>();
			Form answered = null;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form == answered || texts.Count == answers.Length)
					{
						continue;
					}
					foreach (Control control in form.Controls)
					{
						Button button = control as Button;
						if (button != null && button.Text == answers[texts.Count])
						{
							answered = form;
							texts.Add((string)form.GetType().GetField("msgbox_text",
								BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
							button.PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
			show();
			timer.Stop();
			timer.Dispose();
			return texts;
		}

		[Fact]
		public void NoteToDeveloperShowsTheNoteForTheCode()
		{
			List<string> texts = Answer(() => ewsWrapCS.NoteToDeveloper(ewsWrapCS.E_ENGINE_PURCHASE_NOTSUCCESSFUL, "Purchase: "),
				"OK");
			Assert.Equal(new[] { "Purchase: Footnote 23" }, texts);
		}

		[Fact]
		public void DeactivateAnsweredNoIsCanceled()
		{
			Status status = 0;
			Answer(() => status = ewsWrapCS.eSellerDeactivate("pub", "act", "ABC-123", "key"), "No");
			Assert.Equal(Status.UserCanceled, status);
		}

		[Fact]
		public void DeactivateAnsweredYesTwiceGivesTheNewValidation()
		{
			Status status = 0;
			List<string> texts = Answer(() => status = ewsWrapCS.eSellerDeactivate("pub", "act", "ABC-123", "key"), "Yes", "Yes");
			Assert.Equal(2, texts.Count);
			Assert.Equal(Status.NoSerialNumber, status);
			Assert.Equal(Status.NoSerialNumber, ewsWrapCS.RegistrationStatus);
		}
	}
}
