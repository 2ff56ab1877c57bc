/*
 * Decodes one rookie team combination row from sixteen positional ints and exposes them through
 * ITeamCombination getters. The field order is the same as in Tm_team_combination_list, so code
 * written against the interface handles either type.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_team_combination_rookie_list : IMsgPack, ITeamCombination {
		public int days;
		public int paragraph;
		public int game;
		public int starter;
		/// <summary>
		/// vs_a_1_h through vs_b_3_v occupy indexes 4 to 15, h then v for each of a_1, a_2, a_3,
		/// b_1, b_2 and b_3.
		/// </summary>
		public int vs_a_1_h;
		public int vs_a_1_v;
		public int vs_a_2_h;
		public int vs_a_2_v;
		public int vs_a_3_h;
		public int vs_a_3_v;
		public int vs_b_1_h;
		public int vs_b_1_v;
		public int vs_b_2_h;
		public int vs_b_2_v;
		public int vs_b_3_h;
		public int vs_b_3_v;
		
		/// <summary>
		/// Reads by fixed index, so an array shorter than 16 throws IndexOutOfRangeException with
		/// the leading fields already assigned.
		/// </summary>
		public void Parse(object[] obj){
			this.days = System.Convert.ToInt32(obj[0]);
			this.paragraph = System.Convert.ToInt32(obj[1]);
			this.game = System.Convert.ToInt32(obj[2]);
			this.starter = System.Convert.ToInt32(obj[3]);
			this.vs_a_1_h = System.Convert.ToInt32(obj[4]);
			this.vs_a_1_v = System.Convert.ToInt32(obj[5]);
			this.vs_a_2_h = System.Convert.ToInt32(obj[6]);
			this.vs_a_2_v = System.Convert.ToInt32(obj[7]);
			this.vs_a_3_h = System.Convert.ToInt32(obj[8]);
			this.vs_a_3_v = System.Convert.ToInt32(obj[9]);
			this.vs_b_1_h = System.Convert.ToInt32(obj[10]);
			this.vs_b_1_v = System.Convert.ToInt32(obj[11]);
			this.vs_b_2_h = System.Convert.ToInt32(obj[12]);
			this.vs_b_2_v = System.Convert.ToInt32(obj[13]);
			this.vs_b_3_h = System.Convert.ToInt32(obj[14]);
			this.vs_b_3_v = System.Convert.ToInt32(obj[15]);
		}

		/// <summary>
		/// The getters only read fields, so they reflect the latest Parse or any direct field
		/// write; starter has no getter.
		/// </summary>
		public int Days {
			get { return days; }
		}

		public int Paragraph {
			get { return paragraph; }
		}

		public int Game {
			get { return game; }
		}

		public int Vs_a_1_h {
			get { return vs_a_1_h; }
		}

		public int Vs_a_1_v {
			get { return vs_a_1_v; }
		}

		public int Vs_a_2_h {
			get { return vs_a_2_h; }
		}

		public int Vs_a_2_v {
			get { return vs_a_2_v; }
		}

		public int Vs_a_3_h {
			get { return vs_a_3_h; }
		}

		public int Vs_a_3_v {
			get { return vs_a_3_v; }
		}

		public int Vs_b_1_h {
			get { return vs_b_1_h; }
		}

		public int Vs_b_1_v {
			get { return vs_b_1_v; }
		}

		public int Vs_b_2_h {
			get { return vs_b_2_h; }
		}

		public int Vs_b_2_v {
			get { return vs_b_2_v; }
		}

		public int Vs_b_3_h {
			get { return vs_b_3_h; }
		}

		public int Vs_b_3_v {
			get { return vs_b_3_v; }
		}
	}
}
