// Stand-in for the PoqXert MessageBox plug-in: a shown box is the active object "MSG(Clone)" and is printed; the host answers it (MsgBox.answer).
using UnityEngine;

namespace PoqXert.MessageBox
{
	public enum MsgBoxButtons { OK, YES_NO }
	public enum MsgBoxStyle { Question, Warning }
	public enum DialogResult { Ok, Cancel, YES, NO }
	public delegate void DialogResultMethod(int id, DialogResult btn);

	public static class MsgBox
	{
		static GameObject box;
		static int boxId;
		static DialogResultMethod boxMethod;

		public static void Show(int id, string message, string caption, MsgBoxButtons buttons, MsgBoxStyle style, DialogResultMethod method,
			bool modal = false, string btnText0 = "", string btnText1 = "", string btnText2 = "")
		{
			string names = buttons == MsgBoxButtons.YES_NO ? orDefault(btnText0, "Yes") + "/" + orDefault(btnText1, "No") : orDefault(btnText0, "Ok");
			open(id, message, caption, method, names);
		}

		public static void Show(int id, string message, string caption, DialogResultMethod method,
			bool modal = false, string btnText0 = "", string btnText1 = "", string btnText2 = "")
		{
			open(id, message, caption, method, orDefault(btnText0, "Ok"));
		}

		public static void Close()
		{
			if (box != null)
				Object.Destroy(box);
			box = null;
			boxMethod = null;
		}

		/// <summary>Host hook: the player presses a button of the open box. False when no box is open.
		/// The box stays until its callback (or anyone) calls Close.</summary>
		public static bool answer(DialogResult r)
		{
			if (box == null)
				return false;
			if (boxMethod != null)
				boxMethod(boxId, r);
			return true;
		}

		static void open(int id, string message, string caption, DialogResultMethod method, string buttons)
		{
			Close();
			box = new GameObject("MSG(Clone)");
			boxId = id;
			boxMethod = method;
			Engine.Print("MessageBox: [" + caption + "] " + message + " {" + buttons + "}");
		}

		static string orDefault(string name, string fallback)
		{
			return string.IsNullOrEmpty(name) ? fallback : name;
		}
	}
}
