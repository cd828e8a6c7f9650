/*
 * Holds an Evernote Notebook together with a list of Note objects.
 */
namespace Scan2Evernote2
{
using System.Collections.Generic;
using Evernote.EDAM.Type;
	public class EvernoteNotebook
	{
		public Notebook notebook;
		public List<Note> notes;
	}
}
