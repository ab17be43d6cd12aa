/*
 * Keeps a list of port records, each keyed by entity name, port name and bit index (-1 for the
 * whole port), with a base expression and a working value string padded with spaces so names can
 * be matched as whole tokens. Prirad resets the working values from their expressions and, for a
 * testbench, applies the timed assignments that are due. It then passes every value reduced to one
 * token into the other records' expressions through Zmen, which recurses as more records reduce.
 * SpeedCalculate folds literal bit operations, CanSimulate tells whether a string still names any
 * port, and AddAfter keeps the timed assignments ordered by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VHDLVisualizerClient
{
	//------------------------------------------------------------------------------------------
	class SimulationVal
	//------------------------------------------------------------------------------------------
	{
		/// <summary>
		/// When true, Prirad also applies the groups in afters whose time has been reached.
		/// </summary>
		public bool istestbench;
		private List<Simulation> sim = new List<Simulation>();
		public List<Simulation> SimVal {
			get { return sim; }
			set { sim = value; }
		}
		/// <summary>
		/// Current simulation time; Prirad applies each after group whose time is less than or
		/// equal to this value.
		/// </summary>
		public int time = -1;

		//------------------------------------------------------------------------------------------
		public void AddVal(string ae, string p, string h, int i, bool s, bool v, int pc, bool d, bool inst, string archinst, string t)
		//------------------------------------------------------------------------------------------
		{
			// hodnota keeps the unevaluated expression, while val starts as a copy of it and is
			// rewritten during evaluation; Prirad restores val from hodnota.
			Simulation newVal = new Simulation();
			newVal.entita = ae;
			newVal.port = p;
			newVal.hodnota = h;
			newVal.val = h;
			newVal.index = i;
			newVal.struktura = s;
			newVal.vstupny = v;
			newVal.pincount = pc;
			newVal.downto = d;
			newVal.instance = inst;
			newVal.archinst = archinst;
			newVal.type = t;
			sim.Add(newVal);
		}
		//------------------------------------------------------------------------------------------
		public void SetVal(string ae, string p, int i, string newVal)
		//------------------------------------------------------------------------------------------
		{
			foreach (Simulation sims in sim)
				if (sims.entita == ae && sims.port == p && sims.index == i)
				{
					// A record marked as forced keeps its value here; only the overload taking a
					// force flag can change it or clear the flag. The padding spaces let Zmen find
					// the value as a token.
					if (!sims.force) sims.val = " " + newVal + " ";
					break;
				}
		}
		//------------------------------------------------------------------------------------------
		public void SetVal(string ae, string p, int i, string newVal, bool force)
		//------------------------------------------------------------------------------------------
		{
			// The force flag is stored as passed, so calling with false releases a record that was
			// forced earlier.
			foreach (Simulation sims in sim)
				if (sims.entita == ae && sims.port == p && sims.index == i)
				{
					sims.val = " " + newVal + " ";
					sims.force = force;
					break;
				}
		}
		//------------------------------------------------------------------------------------------
		public Simulation GetSim(string ae, string p, int i)
		//------------------------------------------------------------------------------------------
		{
			// Only the first record matching all three keys is returned, or null when none
			// matches; GetVal and GetHod search the same way but return an empty string.
			foreach (Simulation sims in sim)
				if (sims.entita == ae && sims.port == p && sims.index == i)
					return sims;
			return null;
		}
		//------------------------------------------------------------------------------------------
		public string GetVal(string ae, string p, int i)
		//------------------------------------------------------------------------------------------
		{
			foreach (Simulation sims in sim)
				if (sims.entita == ae && sims.port == p && sims.index == i)
					return sims.val;
			return "";
		}
		//------------------------------------------------------------------------------------------
		public string GetHod(string ae, string p, int i)
		//------------------------------------------------------------------------------------------
		{
			foreach (Simulation sims in sim)
				if (sims.entita == ae && sims.port == p && sims.index == i)
					return sims.hodnota;
			return "";
		}
		/// <summary>
		/// True when any record belongs to the given entity, whatever its port or index.
		/// </summary>
		public bool FindArch(string ae)
		{
			foreach (Simulation sims in sim)
				if (sims.entita == ae)
					return true;
			return false;
		}
		//------------------------------------------------------------------------------------------
		public bool CanSimulate(string str)
		//------------------------------------------------------------------------------------------
		{
			foreach (Simulation sims in sim)
			{
				// A whole port is matched as " name " and a single bit as " name(index) ", so true
				// means the string refers to no known port; for example " ( a and 1 ) " with a
				// port a gives false.
				if (sims.index == -1 && str.Contains(" " + sims.port + " "))
					return false;
				else
					if (sims.index != -1 && str.Contains(" " + sims.port + "(" + sims.index + ") "))
						return false;
			}
			return true;
		}
		#region PrirAfter
		//------------------------------------------------------------------------------------------
		public void Prirad(string ae)
		//------------------------------------------------------------------------------------------
		{
			foreach (Simulation s in sim)
			{
				// Outputs and instance ports go back to their base expression on each pass, unless
				// forced; input ports keep the value they were given.
				if (!s.vstupny || s.instance)
				{
					if (!s.force)
						s.val = s.hodnota;
				}
				if (istestbench)
					foreach (Zmeny z in afters)
					{
						// Every group whose time has been reached is applied in list order, so a
						// later group overwrites an earlier one for the same port.
						if (z.cas <= time)
							foreach (Priradenie p in z.priradenia)
							{
								SetVal(ae, p.port, -1, p.hodnota.Trim());
								Simulation sim = GetSim(ae, p.port, -1);
								// The value is split into bits only for a multi-bit port whose
								// value length equals its bit count, or when the value is blank,
								// which clears every bit.
								if (sim != null && ((sim.pincount > 1 && p.hodnota.Length == sim.pincount) || (p.hodnota.Trim() == "")))
								{
									for (int i = 0; i < sim.pincount; i++)
									{
										if (p.hodnota.Trim() == "") SetVal(ae, p.port, i, "");
										else
											if (sim.downto) SetVal(ae, p.port, sim.pincount - i - 1, p.hodnota[i].ToString());
											else SetVal(ae, p.port, i, p.hodnota[i].ToString());
									}
								}
							}
					}

			}
			foreach (Simulation s in sim)
			{
				string[] strs = s.val.Split(' ');
				// A padded single token such as " 1 " splits into three parts ("", "1", ""), so
				// only values already reduced to one token are passed on to other expressions.
				if (strs.Length <= 3)

				{	
					if (s.index != -1) Zmen(s.port + "(" + s.index + ")", s.val, ae);
					else Zmen(s.port, s.val, ae);


					// Only a value made of bit characters is split into bits; one that still holds a
					// name is not.
					if (s.index == -1 && s.vstupny && s.pincount > 1 && s.val.Trim() != "" && s.val.Trim().Length == s.pincount  && new Regex("^[01zlhuxw-]*$", RegexOptions.IgnoreCase).IsMatch(s.val.Trim()))
					{
						// Same bit order as the testbench split: with downto, bit i takes the
						// character counted from the end, and each bit value is then substituted
						// wherever that bit name appears.
						for (int i = 0; i < s.pincount; i++)
						{
							string val = s.val.Trim();
							if (s.downto)
							{
								SetVal(s.entita, s.port, i, val[val.Length - 1 - i].ToString());
								Zmen(s.port + "(" + i + ")", " " + val[val.Length - 1 - i] + " ", s.entita);
							}
							else
							{
								SetVal(s.entita, s.port, i, val[i].ToString());
								Zmen(s.port + "(" + i + ")", " " + val[i] + " ", s.entita);
							}
						}
					}
				}
			}
		}
		//------------------------------------------------------------------------------------------
		public void Zmen(string s1, string s2, string ae) //predpoklada sa, ze s2, teda hodnota, moze byt len jednej dlzky
		//------------------------------------------------------------------------------------------
		{
			// A blank value is not substituted, and Zmen stops here for it.
			if(s2.Replace(" ", "") == "") return;
			// Stops a name whose value is that same name from being replaced by itself again and
			// again.
			if (s1 == s2.Trim()) return;
			foreach (Simulation s in sim)
			{
				if (s.val.Contains(" " + s1 + " "))
				{
					// s2 already carries its own padding spaces, so the tokens around it stay
					// separated.
					s.val = s.val.Replace(" " + s1 + " ", s2);
					string[] strs = s.val.Split(' ');
					// When the replacement leaves this record with a single token, its value is
					// passed on in turn, so a chain a -> b -> c settles in one call.
					if (strs.Length <= 3)
					{
						if (s.index != -1) Zmen(s.port + "(" + s.index + ")", s.val, ae);
						else Zmen(s.port, s.val, ae);
					}
				}
			}
		}
		//------------------------------------------------------------------------------------------
		public void Zmen2(string s1, string s2) //predpoklada sa, ze s2, teda hodnota, moze byt len jednej dlzky
		//------------------------------------------------------------------------------------------
		{
			// Same substitution as Zmen but without the self check and without passing on records
			// that reduce to one token.
			if(s2.Replace(" ", "") == "") return;
			foreach (Simulation s in sim)
			{
				if (s.val.Contains(" " + s1 + " "))
				{
					s.val = s.val.Replace(" " + s1 + " ", s2);
				}
			}
		}
		//------------------------------------------------------------------------------------------
		public bool SpeedCalculate(Simulation s)
		//------------------------------------------------------------------------------------------
		{
			string oldVal = s.val;
			// Only records of type "bit" are folded; any other type returns false with the value
			// unchanged.
			if (s.type != "bit")
				return false;
			// One pass folds only the innermost parenthesized pair of literal bits; the operator
			// groups run in the order written, so " ( ( 1 and 1 ) or 0 ) " becomes " 1 " in a
			// single call, while an and nested inside an or needs a second call.
			s.val = s.val.Replace(" ( 0 and 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 0 and 1 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 and 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 and 1 ) ", " 1 ");

			s.val = s.val.Replace(" ( 0 or 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 0 or 1 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 or 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 or 1 ) ", " 1 ");

			s.val = s.val.Replace(" ( 0 xor 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 0 xor 1 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 xor 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 xor 1 ) ", " 0 ");

			s.val = s.val.Replace(" ( 0 nand 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 0 nand 1 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 nand 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 1 nand 1 ) ", " 0 ");

			s.val = s.val.Replace(" ( 0 nor 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 0 nor 1 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 nor 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 nor 1 ) ", " 0 ");

			s.val = s.val.Replace(" ( 0 xnor 0 ) ", " 1 ");
			s.val = s.val.Replace(" ( 0 xnor 1 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 xnor 0 ) ", " 0 ");
			s.val = s.val.Replace(" ( 1 xnor 1 ) ", " 1 ");


			// Returns whether anything was folded, so a caller can repeat until the value stops
			// changing.
			if (oldVal == s.val)
				return false;
			return true;
		}
		
		#region After
		List<Zmeny> afters = new List<Zmeny>();
		public List<Zmeny> Afters
		{
			get { return afters; }
			set { afters = value;  }
		}
		//------------------------------------------------------------------------------------------
		public void AddAfter(int time, string name, string value, string condition)
		//------------------------------------------------------------------------------------------
        {
            // zmeny ends up as the group with exactly this time, if one exists; x is the index of
            // the last group with an earlier time.
            Zmeny zmeny = null;
			int x = -1;
            foreach (Zmeny z in afters)
            {
                if (z.cas == time) zmeny = z;
                if (z.cas < time) x = afters.IndexOf(z);
            }
			
            // A new group is placed just after the last earlier group, keeping the list sorted by
            // time: with times 5, 10 and 20, adding 15 gives x = 1 and an insert at position 2.
            if(zmeny==null)
            {
                zmeny = new Zmeny(time);
                afters.Capacity++;
                afters.Insert(x+1, zmeny);
            }

            zmeny.Add(name, value, condition);
        }
		#endregion
		#endregion
	}
}
