/*
 * Declares two internal classes, clsDocumentEditor and DocumentEditor, with no members.
 */
namespace Mibemex.DataAccess.Provided.Document_Editor
{
	class clsDocumentEditor
	{
	}

	class DocumentEditor
	{
	}
}
