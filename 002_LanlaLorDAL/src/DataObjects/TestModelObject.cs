/*
 * A test's name and its list of questions.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class TestModelObject
    {

		public string Name { get; set; }
		public List<QuestionObject> Questions { get; set; }

    }
}
