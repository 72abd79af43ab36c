/*
 * Serves one-row puzzles on the two-variable operators, with each operator's equation kept in its
 * own list built once in CreateLevels. Every stored equation has four rows, one for each
 * combination of A and B, with the result left open. Rounds 0 to 3 choose the list in order.
 */
namespace Module023
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;

    public class FirstLevelGenerator : AbstractLevelGenerator
    {
         private List<EquationValues> m_andEquation = new List<EquationValues>();
         private List<EquationValues> m_orEquation = new List<EquationValues>();
         private List<EquationValues> m_implicationEquation = new List<EquationValues>();
         private List<EquationValues> m_equivalenceEquation = new List<EquationValues>();

         public override bool ShowHelperText()
         {
             return false;
         }

         public override bool HasLevelCountdown(out int countdown)
         {
             countdown = 0;
             return false;
         }

         public override bool ContainsTableWithSolutions()
         {
             return false;
         }

         public override int GetSubsetAssignmentsCount()
         {
             return 1;
         }

         public override EquationValues Generate(int round)
         {
             // From round 4 onward, the round index is redrawn with Random.Range(0, 3).
             if (round >= 4)
             {
                 round = UnityEngine.Random.Range(0, 3);
             }

             switch (round)
             {
                 case 0: return Generate(m_andEquation);
                 case 1: return Generate(m_orEquation);
                 case 2: return Generate(m_implicationEquation);
                 case 3: return Generate(m_equivalenceEquation);
                 // Negative rounds end up here.
                 default: throw new ArgumentException("Max number for row is 3: " + round);
             }
         }

         protected override void CreateLevels()
         {
             Variable a = new Variable("A");
             Variable b = new Variable("B");

             // The same two Variable objects are shared by all four expressions.
             CreateEquation(m_andEquation, new And(a,b), a, b);
             CreateEquation(m_orEquation, new Or(a,b), a, b);
             CreateEquation(m_implicationEquation, new Implication(a,b), a, b);
             CreateEquation(m_equivalenceEquation, new Equivalence(a,b), a, b);
         }

         private void CreateEquation(List<EquationValues> equations, IBoolOperation equation, Variable a, Variable b)
         {
                // The four rows cover every pair of A and B values, and the last cell stays open
                // as the answer.
                equations.Add(new EquationValues(equation, a, b)
                    .AddValueAssignments(new[] { ZERO, ZERO, VAR })
                    .AddValueAssignments(new[] { ZERO, ONE,  VAR })
                    .AddValueAssignments(new[] { ONE,  ZERO, VAR })
                    .AddValueAssignments(new[] { ONE,  ONE,  VAR }));
         }

         private EquationValues Generate(List<EquationValues> values)
         {
             // Picks one stored equation and keeps one randomly chosen row of it, since
             // GetSubsetAssignmentsCount is 1.
             return values[UnityEngine.Random.Range(0, values.Count)].CreateSubsetOfAssignments(GetSubsetAssignmentsCount());
         }
        
    }
}
