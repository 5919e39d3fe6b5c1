using System;
using UnityEngine;

[System.Serializable]
public class BuildingWorkshop : Building
{
	//O prédio está sendo contruído
	public override void Construct()
	{
		//Primeira vez que a função é iniciada
		if(this.currentTimeToConstruct == 0)
		{
			//Desativa a máquina de terra
			this.constructState = 1;
			this.activeConstructState(1);
		}
		// Accumulates frame time; every threshold below is measured against this total.
		this.currentTimeToConstruct += Time.deltaTime;
		//Ativa o prédio meia construido
		if(this.constructState == 1 && this.currentTimeToConstruct >= this.secondsToConstruct/3)
		{
			this.constructState = 2;
			this.activeConstructState(2);
		}
		//Ativa o prédio quase construido
		if(this.constructState == 2 && this.currentTimeToConstruct >= this.secondsToConstruct/3*2)
		{
			this.constructState = 3;
			this.activeConstructState(3);
		}
		//O prédio foi terminado
		if(this.currentTimeToConstruct >= this.secondsToConstruct)
		{
			this.inConstrcutObject.active = false;
			this.constructedObject.active = true;
			this.state = BuildingState.Ready;
			ConstructedDelegate(this.prefabName);
			// Pops until the stack is empty; i plays no part in the condition.
			for(int i=0; 0<constructArray.Count; i++)
			{
				//Seta a habilidades dos inhabitants de volta para free e faz todos voltarem a lenhar/minar/etc
				GameObject oInhab = (GameObject)constructArray.Pop();
				sManager.setInhabitantFree(oInhab);
			}
			sManager.createInhabitant("InhabitantGalletoni", false); //< Dando um inhabitant de brinde por enquanto
			
			// Runs after the inhabitants are freed and the bonus one is created.
			gProgress.WaitAndSaveData(0.5f);
		}
	}
}
