using UnityEngine;

/// <summary>
/// Lays out a random island of ground tiles by walking an index around an int grid and then
/// spawning one networked scene object per marked cell. Only the master client builds it.
/// </summary>
public class MapIsland : MonoBehaviour {

	//tamanho de cada ladrilho
	public int tileSize = 128;

	//altura e largura da matriz
	public int mapWidth = 141;

	//objeto do ladrilho do chão
	public GameObject tileGround;

	//distância entre ladrilhos, calculada a partir do tamanho do ladrilho
	private float offSet;

	// modificador da posição inicial
	private int fatorCorrecao;

	// matriz de gameobjects
	public GameObject[,] map;

	// matriz do mapa de ints
	private int[,] mapInt;

	// indices iniciais pra posição do mapa
	private int indexX;
	private int indexY;

	//contador de chãos instanciados
	private int counter;

	//quantidade máxima de chãos a serem instanciados
	public int numberOfGroundTilesToSpawn = 4;

	//quantidade máxima de valor random, para instanciar os chãos
	private int MaxRandomOptionRange = 12;

	//função do Photon que é chamada ao entrar na sala
	void OnJoinedRoom ()
	{
		//se o player atual não é master client, então não faz nada
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		//********************************
		//*GERAR O MAPA E INSTANCIAR CHÃOS*
		//********************************

		//imprime que esta gerando o mapa
		Debug.Log("generating map");

		//calcula os fatores de correção/centro da matriz - ex: (141 - 1) / 2 = 70
		fatorCorrecao = (mapWidth - 1) / 2;

		//index inicia no centro da matriz
		indexX = fatorCorrecao;
		indexY = fatorCorrecao;

		//variavel para calcular a posição de cada ladrilho de acordo com o tamanho dele
		offSet = tileSize / 32;

		//cria as matrizes
		this.mapInt = new int[mapWidth, mapWidth];
		map = new GameObject[mapWidth, mapWidth];

		//chama metodo que move o index de acordo com a quantidade de chãos sorteada
		BuildMapInt(numberOfGroundTilesToSpawn, indexX, indexY);
		//percorre a matriz e instancia os chãos
		InstantiateAllTilesGround();
	}
	
	//percorre a matriz instanciando os gameobjects
	public void InstantiateAllTilesGround()
	{
		//retorna os limites da matriz
		int limitesX = this.mapInt.GetUpperBound(0);
		int limitesY = this.mapInt.GetUpperBound(1);
		
		//percorre as colunas
		for(int x = 0; x <= limitesX; x++)
		{
			//percorre as linhas
			for(int y = 0; y <= limitesY; y++)
			{
				//se encontrar na matriz valor igual a 1, instancia o tile
				if(mapInt[x,y] == 1)
				{
					//Instancia a partir dos index da matriz
					InstantiateTileGround(x, y);
				}                
			}
		}		
	}

	public void InstantiateTileGround(int indexX, int indexY)
	{
		//calcula a posição considerando o fator de correção e offset
		float posXTemp = (indexX - fatorCorrecao) * offSet;
		float posYTemp = (indexY - fatorCorrecao) * offSet;
		Vector3 posTemp = new Vector3(posXTemp, posYTemp, 0);
		
		//"TileGround" é o nome do prefab

		//coloca no mapa, e instancia o ladrilho
		map[indexX, indexY] = PhotonNetwork.InstantiateSceneObject ("TileGround", posTemp, Quaternion.identity, 0, null);

		//a inserção dele no objeto filho do pai do script - para o mapIsland sempre ficar na posição 0,0
		map[indexX, indexY].transform.parent = this.transform;
	}


	//método que percorre a matriz de ints, fazendo os movimentos de index -  up, down ,left, right
	private void BuildMapInt(int numberOfGroundTilesToSpawn, int posX, int posY)
	{
		//coloca no index atual na matriz como uma posição válida para ser instanciada (com certeza um ladrilho será inserido nessa posição)
		this.mapInt[posX, posY] = 1;
		//a cada vez q atribuir 1 para a matriz de ints, então ocorrerá a instanciação de um ladrilho, portanto conta-se mais um chão	
		counter++;

		//enquanto não chegar na quantidade máxima de ladrilhos, faz as validações abaixo
		while(counter < numberOfGroundTilesToSpawn)
		{
			//calcula um valor randômico de acordo com os tipos de movimentos possíveis
			int randomNumber = Random.Range(1, MaxRandomOptionRange);
			//calcula quantos ladrilhos serao sorteados de acordo com uma direção aleatória 
			int amountNumber = Random.Range(1, 4);
			
			//de acordo com o valor do numero randomico, será realizado uma ação de movimentação da variavel de index
			switch(randomNumber)
			{
			// The cursor moves even when the target cell is already ground. Revisited cells are
			// not counted again, so the walk continues until enough new cells are found.
			case 1:
				//primeiro realiza a validação se não existe um ladrilho na matriz		
				GroundExists(posX + 1, posY);
				//efetua o movimento direta
				posX++;
				break;
			case 2:
				GroundExists(posX, posY + 1);
				posY++;
				break;
			case 3:
				GroundExists(posX, posY - 1);
				posY--;
				break;
			case 4:
				GroundExists(posX - 1, posY);
				posX--;
				break;
			case 5:
				//percorre quantas vezes for necessário, realizando a devida movimentação do index
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX, posY + 1);
					posY++;
				}
				break;
			case 6:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX, posY - 1);
					posY--;
				}				
				break;
			case 7:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX + 1, posY);
					posX++;
				}
				break;
			case 8:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX - 1, posY);
					posX--;
				}
				break;
			// Cases 9 to 11 trace a U-shape: out amountNumber steps, one step sideways, then back,
			// which widens the island by one row or column.
			case 9:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX - 1, posY);
					posX--;
				}
				GroundExists(posX, posY - 1);
				posY--;
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX + 1, posY);
					posX++;
				}				
				break;
			case 10:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX + 1, posY);
					posX++;
				}
				GroundExists(posX, posY + 1);
				posY++;
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX - 1, posY);
					posX--;
				}
				break;
			case 11:
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX, posY + 1);
					posY++;
				}
				GroundExists(posX - 1, posY);
				posX--;
				for(int i = 0; i < amountNumber; i++)
				{
					GroundExists(posX, posY - 1);
					posY--;
				}				
				break;
			}
		}
	}
	/// <summary>
	/// Marks the cell and increments counter only the first time the cell is visited, and returns
	/// whether the cell was new. The return value is not needed to mark the cell.
	/// </summary>
	public bool GroundExists(int posX, int posY)
	{
		//variavel de validação
		bool valid = true;

		//se a matriz de ints na posição x e y tem um conteudo igual a 1, quer dizer que já existe um ladrilho ali, então essa posição não serve
		if (mapInt [posX, posY] == 1) {			
			valid = false;
			return false;
		} 

		//se passar pela condição do if anterior, ent significa que não existe ladrilho na posição X e Y, portanto essa posição é válida
		//e então atribui-se 1 na matriz de inteiros, contabilizando em counter, mais um ladrilho, a partir daí você instanciará o ladrilho
		if(valid == true)
		{
			mapInt[posX, posY] = 1;
			counter++;

			return true;
		}

		return false;
	}
}
