/*
 * Version model: current and supported version strings and a type tag, plus inherited id and
 * status code.
 */
using System;
using System.Collections.Generic;

namespace Mapping.Serenity
{
	//############ Version update ####################
	public class SystemVersionInfo : APIModelBase
	{
		public  string	current_version		{ get; set; }
		public List<string> supported_versions	{ get; set; }
		public string	_type				{ get; set; }
	}
}
