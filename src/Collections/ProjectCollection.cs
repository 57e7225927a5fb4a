/*
 * Wraps the list of projects returned by the projects request in ProjectService.
 */
using WelnoLin.Model;
using System.Collections.Generic;

namespace WelnoLin.Collections {

	public class ProjectCollection {

		public List<Project> projects { get; set; }
	}
}
