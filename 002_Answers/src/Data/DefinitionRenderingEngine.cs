/*
 * Text rendering engine for definitions, adding nothing to its base.
 */
namespace Answers.Data
{
	public class DefinitionRenderingEngine : TextRenderingEngine
	{
		#region Methods
		#region Constructor
		public DefinitionRenderingEngine()
		{
		}
		#endregion
		#endregion
	}
}
