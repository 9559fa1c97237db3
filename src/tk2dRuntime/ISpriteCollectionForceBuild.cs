/*
 * Declares a two-member interface for objects that can report whether they depend on a given
 * sprite collection and can be made to rebuild.
 */
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Returns whether this object uses the supplied sprite collection.
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		/// <summary>
		/// Makes the implementer rebuild itself.
		/// </summary>
		void ForceBuild();
	}
}
