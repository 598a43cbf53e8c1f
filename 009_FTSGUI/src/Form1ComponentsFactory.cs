using System.Windows.Forms;
using FTSCommon;
using FTSGUI;
using DataPlot;
using LinePlot;
using GraphAxes;
using DortaTo;

namespace FTSGUI
{
	/// <summary>
	/// A factory class for object that collaborate to be the core logic of the GUI object.
	/// </summary>
	public class Form1ComponentsFactory : GUIComponentsFactory
	{
		private ThorlabsPrintableForm m_owner;
		private System.Windows.Forms.Form m_advancedMathWindow;
		private FormState m_formState;


		#region IGUIComponentsFactory Members
		/// <summary>
		/// The form state is created on first request and the same instance is returned afterwards.
		/// </summary>
		override public FormState GetFormState()
		{
			if (m_formState == null)
				m_formState = new FormState();
			return m_formState;
		}
		#endregion
	}; // Form1ComponentsFactory
}; // namespace FTSGUI
