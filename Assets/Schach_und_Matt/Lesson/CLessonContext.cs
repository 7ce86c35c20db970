/*
 * Bundles the board logic, lesson GUI and lesson logic that running actions reach through their
 * context.
 */
namespace Schach_und_Matt.Lesson
{
	public class CLessonContext
	{
		public CBoardLogic boardLogic = null;
		public CGuiLesson guiLesson = null;
		public CLessonLogic lessonLogic = null;
	}
}
