/*
 * Config row for a skill; its description text draws values from the first attribute entry.
 */
using System.Collections.Generic;

public class t_role_skill
{
    public int id;
    public string name;
    public string desc; // {N1} attrs[0].param_value(品质), {N2} attrs[0].param4

    public List<SAttr> attrs = new List<SAttr>();
}
