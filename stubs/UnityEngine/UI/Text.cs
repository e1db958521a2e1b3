// Stand-in for the Unity UI (UnityEngine.UI): a Text component that holds its string; nothing is drawn.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
	{
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
