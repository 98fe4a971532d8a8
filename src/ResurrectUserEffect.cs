/*
 * Saves its owner from death by consuming the equipped item identified by uniqueItemId. AvoidDeath
 * unequips and removes that item, marks the entity as resurrecting and locks its scheduling. It
 * then starts a coroutine that shatters the body, hides it for a while if the entity is a Player,
 * and restores full hit points. SetUniqueItemId has to be called first; the id is kept in the JSON
 * form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class ResurrectUserEffect : BaseModifier
{
    private static readonly string I18N_ITEM_DESTRUCTION_1 = "resurrect.item.destruction.1";
    private static readonly string I18N_ITEM_DESTRUCTION_2 = "resurrect.item.destruction.2";


    private static readonly ModifierType[] modTypes = { TemporalModifierType.ResurrectUser };

    private int uniqueItemId;

    public ResurrectUserEffect( StatusEffect.Id statusEffect, ModifierId modifierId ) : base( modifierId, statusEffect)
    {

    }

    protected ResurrectUserEffect( JsonResurrectUserEffect json ) : base( json )
    {
        this.uniqueItemId = json.uniqueItemId;
    }

    public void SetUniqueItemId( int uniqueItemId )
    {
        this.uniqueItemId = uniqueItemId;
    }

    public void AvoidDeath( Entity e )
    {   
        Item pendant = e.currentlyEquiped.UnEquip( uniqueItemId );

        // If the item is not equipped, only an error is logged: the entity is not marked
        // resurrecting and no hit points are restored.
        if( pendant == null )
        {
            Debug.LogError( "uniqueItemId " + uniqueItemId + " not equiped in character." );
        }
        else
        {
            e.RemoveItem( pendant );

            e.SetIsRessurecting( true );

            if( e is Player )
            {
                string text = LanguageManager.Instance.GetTextValue( I18N_ITEM_DESTRUCTION_1 ) + pendant.GetTranslatedName() + LanguageManager.Instance.GetTextValue( I18N_ITEM_DESTRUCTION_2 );
                e.uiDynamicWorldTextGroup.GenericInformValue( text, Color.green );
            }

            e.LockSheduling( 3f );

            GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.RESURRECT, e.gameObject );

            e.StartCoroutine( ResurrectCoroutine( e ) );
        }
    }

    private IEnumerator ResurrectCoroutine( Entity e  )
    {
        GameManager.instance.fxManager.shatterManager.Shatter( e.bodyHandler.bodyRenderer.gameObject, 0.5f );
        e.bodyHandler.bodyRenderer.enabled = false;

        if( e is Player )
        {
            // Records children that were already hidden, so the restore loop after the wait
            // re-enables only the ones this coroutine switched off.
            HashSet<Transform> wasNotActive = new HashSet<Transform>();

            foreach( Transform child in e.bodyHandler.transform )
            {
                if( child.gameObject.activeSelf )
                {
                    child.gameObject.SetActive( false );
                }
                else
                {
                    wasNotActive.Add( child );
                }
            }

            // Only players wait here. For other entities the coroutine runs straight through, so
            // the renderer and hit points come back at once. The 2.2 second wait falls inside the
            // 3 second scheduling lock set in AvoidDeath.
            yield return new WaitForSeconds( 2.2f );

            foreach( Transform child in e.bodyHandler.transform )
            {
                if( !child.gameObject.activeSelf && !wasNotActive.Contains( child ) )
                {
                    child.gameObject.SetActive( true );
                }
            }
        }

        e.bodyHandler.bodyRenderer.enabled = true;
        // Hit points are set to maxHitPoints whatever value they had, not increased by an amount.
        e.hitPoints = e.maxHitPoints;
        e.SetIsRessurecting( false );
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonResurrectUserEffect( this );
    }

    public class JsonResurrectUserEffect : JsonBaseModifier
    {
        public int uniqueItemId;

        public JsonResurrectUserEffect() : base()
        {
            
        }

        public JsonResurrectUserEffect( ResurrectUserEffect modifier ) : base ( modifier )
        {
            this.uniqueItemId = modifier.uniqueItemId;
        }

        public override BaseModifier BuildOriginal()
        {
            return new ResurrectUserEffect( this );
        }
    }
}
