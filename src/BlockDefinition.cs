/*
 * Describes a block by its BlockType; Comparator returns that type's entry in Block.TypeToName.
 */
using System;
using UnityEngine;
public class BlockDefinition : IFuel
{
    public BlockType Type = default(BlockType);

    public override string Comparator {get{ return Block.TypeToName[Type]; } }

}
